/*
 * Makes a harvestable world object award gold and stats when removed, then respawn it or destroy
 * it according to its resource type. Delete schedules ReplaceToPrefab, which grants gold,
 * increments player counters and starts one of two timed coroutines. Those coroutines hide the
 * object and later restore it, resetting useCountToDestroy to useCountMax. Types outside the
 * listed groups destroy the object's parent, or the object itself when it has none.
 */
using UnityEngine;
using System.Collections;

public class Res : MonoBehaviour
{
    public bool endless = true;
    public bool enabled = true;
    public bool canUsing = false;
    public int useCountMax = 1;
    public int useCountToDestroy;
    public int amountMin, amountMax;
    public ResType resType;
	public GameObject prefab;

    private MeshRenderer mRenderer;
    private BoxCollider bCollider;
    private MeshCollider mCollider;
    private bool replaceMesh = true;

    public int Amount
    {
        get
        {
            // Integer Range excludes its upper bound, so adding one makes amountMax reachable:
            // with 2 and 4 the result is 2, 3 or 4.
            return Random.Range(amountMin, amountMax + 1);
        }
    }

    private void Awake()
    {
       // The remaining use count starts full, and both respawn coroutines reset it the same way.
       useCountToDestroy = useCountMax;
       mRenderer = GetComponent<MeshRenderer>();
       if (mRenderer == null)
       {
            // The visible mesh may sit on a child object instead of this one.
            mRenderer = GetComponentInChildren<MeshRenderer>();
       }
       bCollider = GetComponent<BoxCollider>();
       mCollider = GetComponent<MeshCollider>();
    }

    public void Delete()
    {
        // Invoked by method name after 0.1 seconds, so renaming ReplaceToPrefab silently breaks
        // this call.
        Invoke("ReplaceToPrefab", 0.1f);
    }
		
	void ReplaceToPrefab()
	{
		GameManager.Instance.sndFX.Play();
        // Integer Range excludes 26, so each harvest grants 10 to 25 gold.
        int goldAmount = UnityEngine.Random.Range(10, 26);
        if (resType == ResType.MINT_34
			|| resType == ResType.SUNFLOWER_SEED_27)
        {
			GameManager.Instance.playerController.AddGold(goldAmount);
            StartCoroutine(StartSpawnMine(300));
        }
        else if (resType == ResType.TIMBER_30)
        {
			GameManager.Instance.playerController.AddGold(goldAmount);
            GameManager.Instance.playerController.player.statTreesCut++;
            StartCoroutine(StartSpawnTree(300));
        }
        else if(resType == ResType.STONE_26 
			|| resType == ResType.COAL_06 
			|| resType == ResType.FLINT_11)
        {
			GameManager.Instance.playerController.AddGold(goldAmount);
            GameManager.Instance.playerController.player.statOreMined++;
            StartCoroutine(StartSpawnMine(300));
        }
        else
        {
            if (transform.parent != null)
            {
                Destroy(transform.parent.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    IEnumerator StartSpawnTree(float time)
    {
        // Needs a Rigidbody, an AudioSource, a BoxCollider and a parent on this object; clearing
        // kinematic lets the trunk fall under physics.
        Rigidbody rigid = GetComponent<Rigidbody>();
        GetComponent<AudioSource>().Play();
        rigid.isKinematic = false;

        // With time 300 this waits 150 seconds before hiding the tree, then 150 more before
        // standing it back up.
        yield return new WaitForSeconds(time / 2);

        bCollider.enabled = false;
        mRenderer.enabled = false;

        yield return new WaitForSeconds(time / 2);

        rigid.isKinematic = true;
        // The parent marks the tree's original spot, so the trunk snaps back there.
        transform.position = transform.parent.position;
        transform.rotation = transform.parent.rotation;

        bCollider.enabled = true;
        mRenderer.enabled = true;
        enabled = true;
        useCountToDestroy = useCountMax;

        yield break;
        
    }
	
	IEnumerator StartSpawnMine(float time)
    {
        // Endless resources stay visible and only have the enabled flag cleared during the wait;
        // this branch also stops any other coroutine running on this component.
        if (endless)
        {
            enabled = false;
            yield return new WaitForSeconds(time);
            enabled = true;
            useCountToDestroy = useCountMax;
            StopAllCoroutines();
            yield break;
        }
        // BoxCollider is checked first; when neither collider exists the coroutine ends at once
        // with nothing hidden.
        if (bCollider != null)
        {
            enabled = false;

            mRenderer.enabled = false;
            bCollider.enabled = false;
            yield return new WaitForSeconds(time);

			mRenderer.enabled = true;
			bCollider.enabled = true;
			enabled = true;
			useCountToDestroy = useCountMax;
            yield break;
        }
		if (mCollider != null)
		{
			enabled = false;
			
			mRenderer.enabled = false;
			mCollider.enabled = false;
			
			yield return new WaitForSeconds(time);
			mRenderer.enabled = true;
			mCollider.enabled = true;
			enabled = true;
			useCountToDestroy = useCountMax;
			yield break;
		}
		
	}
}
