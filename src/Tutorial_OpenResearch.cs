/*
 * When this tutorial step activates, opens the research dialog through the world map menu panel.
 */
using UnityEngine;

public class Tutorial_OpenResearch : MonoBehaviour
{

	public VSWorldMapMenuPanel panel;

	void OnEnable()
	{
		panel.OpenResearch();
	}
}
