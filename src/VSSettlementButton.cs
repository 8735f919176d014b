/*
 * Refreshes the settlement button's state once each time Awake, OnEnable or Renew raises the renew
 * flag, rather than on every frame. With no settlement, the button is grayed out and disabled.
 * Otherwise it is enabled and goTodo is shown. When money can be collected, a spinning child and
 * yellow text highlight it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSSettlementButton : MonoBehaviour {

	bool renew;
	public Text text;
	public GameObject goTodo;
	Color _colorOldLight;
	Color _colorOldText;

	// Use this for initialization
	void Awake ()
	{
		if (text != null)
		{
			_colorOldText = text.color;
		}
		renew = true;
	}

	void OnEnable()
	{
		renew = true;
	}

	public void Renew()
	{
		renew = true;
	}

	void Update()
	{
		if (renew)
		{
			if (!VSWorldData.settlement.HasSettlement())
			{
				GetComponent<Button>().interactable = false;
				text.color = Color.gray;
				renew = false;
				goTodo.SetActive(false);
				return;
			}

			GetComponent<Button>().interactable = true;
			text.color = _colorOldText;

			goTodo.SetActive(true);
			if (VSWorldData.settlement.HasMoneyAmount())
			{
				goTodo.GetComponent<Image>().enabled = true;
				goTodo.transform.GetChild(0).gameObject.SetActive(true);
				// Starts the endless spin, 360° every 4 s, only if no tween is already running on
				// the child, so repeated refreshes do not stack rotations.
				if(iTween.Count(goTodo.transform.GetChild(0).gameObject) == 0)
				{
					iTween.RotateAdd(goTodo.transform.GetChild(0).gameObject, iTween.Hash(
						"z", 360,
						"time", 4f,
						"looptype", iTween.LoopType.loop,
						"space", Space.Self,
						"ignoretimescale", true,
						"easetype", iTween.EaseType.linear
					));
				}

				if(text != null)
				{
					// Multiplying the color by 0.9 also scales its alpha to 0.9.
					text.color = Color.yellow * 0.9f;
				}
			}
			else
			{
				goTodo.GetComponent<Image>().enabled = false;
				goTodo.transform.GetChild(0).gameObject.SetActive(false);
				if(text != null)
				{
					text.color = _colorOldText;
				}
			}
			renew = false;
		}
	}
}
