using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rewrites the mode label every frame so it follows any mode switch.
/// </summary>
public class VSWorldMapMode : MonoBehaviour
{
	public Text textMode;

	// Update is called once per frame
	void Update () {
		textMode.text = VSSetting.IsHard() ? CibaLocalization.GetUI("HardMode") : CibaLocalization.GetUI("NormalMode");
	}
}
