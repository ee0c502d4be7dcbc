/*
 * Holds one IBehaviourState and forwards Update, FixedUpdate and LateUpdate to it, doing nothing
 * until a state is set. SetState calls OnExitState on the old state before OnEnterState on the new
 * one, which receives the old state (null on the first call). Movement and range checks work on
 * the ground plane, ignoring height. TakeDamage lowers health and calls Die once it reaches zero
 * or below, and Die switches to a BotDeathState.
 */
using UnityEngine;

/// <summary>
/// The bot's state machine: it holds the current state, runs its updates and switches states.
/// </summary>
public class BotSM : MonoBehaviour {
	public Transform target;
	public Transform attackPoint;
	public Animator anim;
	public float AttackDelayTime = 1;
	public LayerMask AttackLayer;
	public float AttackDamage = 0.1f;
	public float health = 10;
	public float moveSpeed = 2;
	public float turnSpeed = 180;
	// Striking distance, measured on the ground plane.
	public float attackDistance = 1.5f;

	protected IBehaviourState currentState;

	public void SetState(IBehaviourState state)
	{
		IBehaviourState previous = currentState;
		if (previous != null)
		{
			previous.OnExitState();
		}
		currentState = state;
		currentState.OnEnterState(previous);
	}

	protected virtual void Update () {
		if (currentState != null) currentState.StateUpdate();
	}

	protected virtual void FixedUpdate () {
		if (currentState != null) currentState.StateFixedUpdate();
	}

	protected virtual void LateUpdate () {
		if (currentState != null) currentState.StateLateUpdate();
	}

	Vector3 FlatDirection(Vector3 position)
	{
		Vector3 dir = position - transform.position;
		dir.y = 0;
		return dir;
	}

	public void MoveTo(Vector3 position)
	{
		// Steps at moveSpeed units a second; a target straight above or below gives a zero
		// direction and no step.
		transform.position += FlatDirection(position).normalized * moveSpeed * Time.deltaTime;
	}

	public void TurnTo(Vector3 position)
	{
		Vector3 dir = FlatDirection(position);
		if (dir.sqrMagnitude > 0)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), turnSpeed * Time.deltaTime);
		}
	}

	public bool TargerNearPosition(Vector3 position)
	{
		// Height is ignored: with attackDistance 1.5, a target 1 ahead, 1 aside and 5 up is 1.41
		// away and counts as near.
		return FlatDirection(position).magnitude <= attackDistance;
	}

	public bool TargerNearRotation(Vector3 position)
	{
		return Vector3.Angle(transform.forward, FlatDirection(position)) < 10;
	}

	public virtual void TakeDamage(float damage)
	{
		health -= damage;
		if (health <= 0)
		{
			Die();
		}
	}

	protected virtual void Die()
	{
		SetState(new BotDeathState(this));
	}
}
