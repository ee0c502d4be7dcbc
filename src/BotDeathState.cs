using UnityEngine;

/*Состояние смети бота*/
public class BotDeathState : IBehaviourState {
	/// <summary>
	/// Every handler is empty, so a dead bot ignores updates, attacks and damage.
	/// </summary>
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
