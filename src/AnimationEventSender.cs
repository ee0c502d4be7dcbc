/*
 * On an animation event, resets Hit, calls GetResource, and falls back to a damage raycast when no
 * projectile spawns.
 */
using UnityEngine;

public class AnimationEventSender : MonoBehaviour {

	public PlayerController pControl;

	public void AnimationInterect(AnimationEvent evt)
	{
		pControl.anim.ResetTrigger("Hit");
		pControl.GetResource();
		if (!pControl.GetCurrentWeaponObject().SpawnProjectile())
		{
			pControl.WeaponDamageRayHit();
		}
	}
}
