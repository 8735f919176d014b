/*
 * Public breathing-light settings; VSButtonState switches this component off and on with button
 * interactability.
 */
using UnityEngine;

public class VSBreathLight : MonoBehaviour 
{
	public float circle = 3;
	public float min = 0.5f;
	public float max = 0.8f;

	void OnEnable()
	{
		Update ();
	}

	void Update () 
	{
	}
}
