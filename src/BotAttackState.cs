/*
 * Drives a bot's attack: each physics step it walks and turns toward the target, and once it is
 * near and facing it, an attack fires whenever the cooldown timer has run out.
 */
using UnityEngine;

/*Состояние атаки игрока*/
public class BotAttackState : IBehaviourState {
	private BotSM _bot;
	private float _attackTimer;
	Collider[] hitTarget;
	public BotAttackState(BotSM bot){
		_bot = bot;
		hitTarget = new Collider[1];
	}
	
	#region IBehaviourState implementation
	public void OnEnterState (IBehaviourState previouseState)
	{
		// Starting at the full delay means the first attack waits one delay after entering the
		// state.
		_attackTimer = _bot.AttackDelayTime;
	}
	
	public void OnExitState ()
	{
		
	}
	
	public void StateFixedUpdate ()
	{
		

			// The timer counts down while moving too, so an attack can fire as soon as the bot
			// arrives.
			_attackTimer-=Time.deltaTime;	
		if (!_bot.TargerNearPosition( _bot.target.position)) {
			_bot.anim.SetFloat ("Speed", 0.25f);
			_bot.MoveTo (_bot.target.position);		
			
				}
		if(!_bot.TargerNearRotation(_bot.target.position)){
			_bot.anim.SetFloat ("Speed", 0.25f);
			_bot.TurnTo (_bot.target.position);
		}
		
		if(_bot.TargerNearPosition( _bot.target.position)&&_bot.TargerNearRotation(_bot.target.position))
		{
			_bot.anim.SetFloat ("Speed", 0);

			DoAttack();
		}
		
	}
	

	public void StateLateUpdate ()
	{
		
	}
	
	public void StateUpdate ()
	{
		
	}
	
	#endregion
	
	public virtual void DoAttack(){
		if (_attackTimer<0) {
						Attack();
						_attackTimer = _bot.AttackDelayTime;
				}
		
	}

	void Attack(){				
		// The one-slot buffer means only a single collider in the radius-1 sphere is checked for
		// the Player tag.
		if(Physics.OverlapSphereNonAlloc(_bot.attackPoint.position, 1, hitTarget, _bot.AttackLayer)  > 0){
			if (hitTarget[0].tag=="Player"){
				_bot.anim.SetTrigger("Hit");
				GameManager.Instance.playerController.Damage(_bot.AttackDamage);
			}
		}
	}
	
	public virtual void TakeDamage(float damage){
		_bot.TakeDamage(damage);
	}
}
