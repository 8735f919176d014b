/*
 * Shows an icon for the kind of source and reacts to clicks. MC_Show stores the source and loads a
 * sprite from Resources under GUI/TypeIcon: units use their defence type name, while turrets, base
 * skills and bases use fixed names. OnClick reads the stored source, so MC_Show must run before
 * the first click.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof(Image) )]
[RequireComponent( typeof(Button) )]
public class VSGenericInfo_TypeIcon : VSGenericInfo_Clickable
{
	private VSGenericSource _source;

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener( OnClick );
	}

	public void MC_Show( VSGenericSource source )
	{
		_source = source;

		if( source.type == GenericType.Unit )
		{
			Unit unit = source.unit;
			string type = SimpleUnitDefine.GetDefenceType( SimpleUnitDefine.GetUnitDoc(unit.unitName) ).ToString();

			string path ="GUI/TypeIcon/" + source.unitTypeStr;
			GetComponent<Image>().sprite = Resources.Load<Sprite>( path );
		}
		else if( source.type == GenericType.Turret )
		{
			string path ="GUI/TypeIcon/Turret";
			GetComponent<Image>().sprite = Resources.Load<Sprite>( path );
		}
		else if( source.type == GenericType.BaseSkill )
		{
			string path ="GUI/TypeIcon/Skill";
			GetComponent<Image>().sprite = Resources.Load<Sprite>( path );
		}
		else if( source.type == GenericType.Base )
		{
			string path ="GUI/TypeIcon/Base";
			GetComponent<Image>().sprite = Resources.Load<Sprite>( path );
		}
	}

	public void OnClick()
	{
		VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);

		// Every click plays the sound, but only base skills and turrets open a localized popup at
		// the icon's position; units and bases get the sound alone.
		if( _source.type == GenericType.Unit )
		{
		}
		else if( _source.type == GenericType.BaseSkill )
		{
			CibaPopupTextWindow.ShowMsg( CibaLocalization.GetUI("GenericType_BaseSkill") , transform.position );
		}
		else if( _source.type == GenericType.Turret )
		{
			CibaPopupTextWindow.ShowMsg( CibaLocalization.GetUI("GenericType_Turret") , transform.position );
		}
	}
}
