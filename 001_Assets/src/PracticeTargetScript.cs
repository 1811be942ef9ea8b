/*
 * Scores a bullet hit as a coroutine the caller must start. The sound plays on every hit. A hit on
 * an unmarked target also grants 20 nitro, stops any moving target and shows the billboard, and
 * the target can score again after TimeBeforeBillBoardReset seconds.
 */
using System.Collections;
using UnityEngine;

public class PracticeTargetScript : MonoBehaviour
{
    public GameObject TargetHitBillboard;
	public AudioClip TargetHitSound;
	public AudioSource TargetHitSoundSource;

	public float TimeBeforeBillBoardReset = 50.0f;

    //Booleans
    public bool DidTargetHit { get; private set; }

    public IEnumerator BulletHit(Vector3 spotOnTargetHit, PlayerStats playerStats)
    {
		TargetHitSoundSource.Play ();

		if (DidTargetHit)
        {
            yield break;
        }
        else
        {
            playerStats.AddToNitro(20);

            if (GetComponent<MovingPracticeTargetScript>())
            {
                GetComponent<MovingPracticeTargetScript>().TargetShot();
            }
			DidTargetHit = true;
			TargetHitBillboard.SetActive(true);
            yield return new WaitForSeconds(TimeBeforeBillBoardReset);
			TargetHitBillboard.SetActive(false);
			DidTargetHit = false;
        }
	}
}
