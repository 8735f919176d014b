/*
 * Starts the Animator with a random speed 0.2–2.2 s after enabling. From then, Update moves the x
 * and y scale toward random targets in 0.7–1.3 at 0.1 per second, and picks a new target once
 * within 0.01.
 */
using UnityEngine;

public class VSUnitBGLight : MonoBehaviour 
{
	private bool begin;
	private float destScale;

	void OnEnable () 
	{
		Invoke ("_Start", Random.Range (0.2f, 2.2f));
	}

	private void _Start()
	{
		begin = true;
		GetComponent<Animator> ().SetBool ("Begin", true);
		GetComponent<Animator> ().SetFloat ("Speed", Random.Range (0.3f, 0.5f));
		destScale = Random.Range (0.7f, 1.3f);
	}

	void OnDisable()
	{
		// Cancels a start that has not fired yet, so re-enabling schedules a fresh random delay.
		CancelInvoke ("_Start");
	}

	void Update () 
	{
		if (begin) 
		{
			float scale = transform.localScale.x;
			if (Mathf.Abs (destScale - scale) < 0.01f) 
			{
				destScale = Random.Range (0.7f, 1.3f);
			}

			scale = Mathf.MoveTowards (scale, destScale, Time.deltaTime * 0.1f);
			transform.localScale = new Vector3 (scale, scale, 1);
		}
	}
}
