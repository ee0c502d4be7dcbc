/// <summary>
/// A state of a bot's state machine; the machine forwards its updates, attacks and damage to it.
/// </summary>
public interface IBehaviourState
{
	void OnEnterState(IBehaviourState previouseState);
	void OnExitState();
	void StateFixedUpdate();
	void StateLateUpdate();
	void StateUpdate();
	void DoAttack();
	void TakeDamage(float damage);
}
