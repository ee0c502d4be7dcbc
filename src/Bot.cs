using UnityEngine;

/// <summary>
/// The animal on the island: it chases and strikes the player while aggressive, flees from a
/// campfire, and at no health dies, leaving meat where it fell.
/// </summary>
public class Bot : BotSM {
	public bool isPanicState = false;
	public bool isAgressive = true;
	public float sightDistance = 15;
	public float deathDelay = 3;

	private float fullHealth;
	private AlignToplayer healthBar;

	void Start () {
		fullHealth = health;
		target = GameManager.Instance.playerController.transform;
		GameObject bar = Instantiate(GameManager.Instance.botHealthBarPrefab);
		bar.transform.SetParent(transform, false);
		healthBar = bar.GetComponent<AlignToplayer>();
		SetState(new BotAttackState(this));
	}

	// Campfire sets isPanicState every physics step while it holds the bot, so the flag is
	// cleared here and the bot stops fleeing once it is out of reach.
	protected override void FixedUpdate () {
		if (isPanicState && health > 0) {
			isPanicState = false;
			Vector3 away = transform.position * 2 - target.position;
			anim.SetFloat ("Speed", 0.25f);
			TurnTo(away);
			MoveTo(away);
			return;
		}
		if (isAgressive && Vector3.Distance(transform.position, target.position) <= sightDistance) {
			base.FixedUpdate();
		}
	}

	public void Damage(int damage)
	{
		currentState.TakeDamage(damage);
	}

	public override void TakeDamage(float damage)
	{
		base.TakeDamage(damage);
		healthBar.UpdateHealthBar(Mathf.Clamp01(health / fullHealth));
	}

	protected override void Die()
	{
		GameManager.Instance.playerController.player.statKilled++;
		ResourceManager.Instance.PutResourceInPoint(ResType.MEAT_18, transform.position, transform.rotation);
		base.Die();
		Destroy(gameObject, deathDelay);
	}
}
