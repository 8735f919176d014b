/*
 * One icon in a unit's skill row. Init loads the sprite from GUI/SkillIcon by skill name and
 * caches the skill's info text. OnClick plays a click sound and shows that text in a fixed-width
 * popup placed relative to the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSGenericInfo_UnitSkillIcon : VSGenericInfo_Clickable
{
	public Image imageIcon;
	private string skillInfoStr;

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener( OnClick );

	}

	public void Init( Unit unit , SkillInfo skillInfo )
	{
		string path ="GUI/SkillIcon/" + skillInfo.name;
		imageIcon.sprite = Resources.Load<Sprite>( path );

		skillInfoStr = skillInfo.ToInfoText(true);
	}

	public void OnClick()
	{
		Vector2 pos = CibaPopupWindowHelper.GetPopupWorldPoint( transform as RectTransform , new Vector2Int(0,-1) , 0f );

		VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
		CibaPopupFixWidthWindow.ShowMsg( skillInfoStr , pos );
	}
}
