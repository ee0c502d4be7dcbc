using UnityEngine;

/*Состояние смети бота*/
/// <summary>
/// Every handler is empty, so a dead bot ignores updates, attacks and damage.
/// </summary>
public class BotDeathState : IBehaviourState {
	private BotSM _bot;
    public BotDeathState(BotSM bot)
    {
        _bot = bot;
    }
	
	#region IBehaviourState implementation
	public void OnEnterState (IBehaviourState previouseState)
	{

	}

	public void OnExitState ()
	{
		
	}
	
	public void StateFixedUpdate ()
	{

	}
	
	public void StateLateUpdate ()
	{

	}
	
	public void StateUpdate ()
	{

	}
	
	#endregion
	
	public virtual void DoAttack(){

	}
	
	public virtual void TakeDamage(float damage){

	}
}
