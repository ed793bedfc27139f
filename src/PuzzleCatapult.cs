/*
 * Animates a catapult whose ropes are drawn by line renderers. Each frame, Update aims the two
 * side ropes at their attach points. The basket rope runs straight to the weight until the weight
 * falls more than 0.3 units below the reference object; after that it bends over two edges. The
 * first drop plays the load clip and starts Arming, which swaps collider sets, plays a sound and
 * enables the event collider after one second. The first Player entry after arming launches the
 * basket a second later and hides its rope.
 */
using UnityEngine;
using System.Collections;

public class PuzzleCatapult : MonoBehaviour {

	public LineRenderer lineRendererLeft, lineRendererRight, basketLineRenderer;

	public GameObject lineRendererAttachPointLeft, lineRendererAttachPointRight, catapultBasket, distanceCalculatorPos, edge, edge2, weight; 

	public Animation basketAnimation;

	public AnimationClip basketLaunchClip, basketLoadClip;

	public AudioClipData basketArm, basketLaunch;

	public GameObject staticColliders1, staticColliders2;

	private bool weightHasFallenDown, isArmed, hasLaunched;

	public Collider eventCollider;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Attach points are converted into the renderer's own transform space before being written
		// to point 1.
		lineRendererLeft.SetPosition(1, lineRendererLeft.transform.InverseTransformPoint(lineRendererAttachPointLeft.transform.position));
		lineRendererRight.SetPosition(1, lineRendererRight.transform.InverseTransformPoint(lineRendererAttachPointRight.transform.position));

		float heightDif = distanceCalculatorPos.transform.position.y - weight.transform.position.y;

		if(heightDif > .3f)
		{	
			// weightHasFallenDown makes the load animation and Arming run only once.
			if(!weightHasFallenDown)
			{
				//fall down and arm
				basketAnimation.Play (basketLoadClip.name);
				// Raising the count to 4 makes room for the two edge points and the weight written
				// below.
				basketLineRenderer.positionCount = 4;
				weightHasFallenDown = true;
				StartCoroutine (Arming ());
			}

			basketLineRenderer.SetPosition(1, basketLineRenderer.transform.InverseTransformPoint(edge.transform.position));
			basketLineRenderer.SetPosition(2, basketLineRenderer.transform.InverseTransformPoint(edge2.transform.position));
			basketLineRenderer.SetPosition(3, basketLineRenderer.transform.InverseTransformPoint(weight.transform.position));
		}		
		else
		{
			basketLineRenderer.SetPosition(1, basketLineRenderer.transform.InverseTransformPoint(weight.transform.position));
		}
	}

	IEnumerator Arming () {
		staticColliders1.SetActive (false);
		staticColliders2.SetActive (true);
		AudioManager.Instance.PlaySFX (basketArm, false);
		yield return new WaitForSeconds (1f);
		isArmed = true;
		eventCollider.enabled = true;
	}

	void OnTriggerEnter (Collider coll) {
		if (!hasLaunched) {
			if (isArmed) {
				if (coll.gameObject.tag == "Player") {
					StartCoroutine (LaunchBasket ());
					hasLaunched = true;
				}
			}
		}
	}

	IEnumerator LaunchBasket () {
		yield return new WaitForSeconds (1f);
		AudioManager.Instance.PlaySFX (basketLaunch, false);
		basketAnimation.Play (basketLaunchClip.name);
		basketLineRenderer.enabled = false;
	}
}
