/*
 * Shows a spinning highlight and a yellow tint while research has something ready, and hides them
 * otherwise. Update runs the check only once after each enable or MC_Renew call, so the display
 * stays as it is until the next request.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSResearchToDo : MonoBehaviour {

	private bool renew = false;

	public Image light;
	public Text text;
	public bool useType = false;
	public GenericType type = GenericType.None;
	/// <summary>
	/// With useType set, type and unitType narrow the HasReady check; otherwise any ready research
	/// counts.
	/// </summary>
	public DefenceType unitType = (DefenceType)(-1);

	private Color _colorOldLight;
	private Color _colorOldText;

	/// <summary>
	/// Keeps the starting colours so that the not-ready branch can restore them.
	/// </summary>
	void Awake(){
        if(text!=null){
		_colorOldText = text.color;
			}
        if(light!=null){
		_colorOldLight = light.color;
            }
	}

	void OnEnable(){
		renew = true;
	}

	public void MC_Renew(){
		renew = true;
	}

	void Update () {
		if(renew){
			if((!useType&&VSWorldData.reserach.HasReady())||(useType&&VSWorldData.reserach.HasReady(type, unitType)))
			{
				// Needs an Image on this object and at least one child, which carries the spin.
				GetComponent<Image>().enabled = true;
			    transform.GetChild(0).gameObject.SetActive(true);
				// Starts the spin only when no tween runs on the child, so repeated refreshes do
				// not stack rotations. It turns 360 degrees every 4 seconds, ignoring time scale.
				if(iTween.Count(transform.GetChild(0).gameObject)==0){
							iTween.RotateAdd(transform.GetChild(0).gameObject, iTween.Hash("z",360, "time",4f, 
																								"looptype",iTween.LoopType.loop,
																								"space",Space.Self,"ignoretimescale",true,
																								"easetype",iTween.EaseType.linear));
				}
                if(text!=null){
			    // Multiplying also scales alpha, so the text ends at 90% opacity.
			    text.color = Color.yellow * 0.9f;
                }
                if(light!=null){
				light.color = Color.yellow;
                }
			}
			else
			{
				GetComponent<Image>().enabled = false;
                transform.GetChild(0).gameObject.SetActive(false);
			    if(text!=null){
				text.color = _colorOldText;
                }
				if(light!=null){
				light.color = _colorOldLight;
				}
			}
			renew = false;
		}
	}
}
