using UnityEngine;

/// <summary>
/// Floating combat text of a battle. Damage and heal numbers are NumberDraw's; words (states,
/// rewards) are drawn by a TextDraw on one holder object. The last flag marks text that should stay
/// up longer.
/// </summary>
public static class BattleTextPopManager
{
	const float textTime = 0.8f;
	const float textTimeLong = 1.2f;

	static TextDraw _textDraw;

	/// <summary>
	/// Called once per battle: makes the text holder under "Misc" (the old one went with the last
	/// scene). NumberDraw makes its own holder on first use.
	/// </summary>
	public static void Init()
	{
		GameObject misc = GameObject.Find("Misc");
		if (misc == null)
		{
			misc = new GameObject("Misc");
		}
		GameObject go = new GameObject("BattleTextPop");
		go.transform.SetParent(misc.transform);
		_textDraw = go.AddComponent<TextDraw>();
	}

	static TextDraw textDraw
	{
		get
		{
			if (_textDraw == null)
			{
				Init();
			}
			return _textDraw;
		}
	}

	public static void Draw(string text, Color color, Vector3 pos, bool stayLong)
	{
		textDraw.Show(text, stayLong ? textTimeLong : textTime, pos, color.r, color.g, color.b);
	}

	public static void DrawGoodState(string text, int faction, Vector3 pos, bool stayLong = false)
	{
		Draw(text, Color.green, pos, stayLong);
	}

	public static void DrawBadState(string text, int faction, Vector3 pos, bool stayLong = false)
	{
		Draw(text, Color.red, pos, stayLong);
	}

	public static void DrawAddHp(int hp, int faction, Vector3 pos, bool crit)
	{
		NumberDraw.instance.DrawNumberGreen(hp, pos, crit);
	}

	public static void DrawDamageUnit(int damage, int damagedFaction, Vector3 pos, bool crit = false)
	{
		NumberDraw.instance.DrawDamageUnit(damage, damagedFaction, pos, crit);
	}

	public static void DrawDamageShield(int damage, int damagedFaction, Vector3 pos, bool crit)
	{
		NumberDraw.instance.DrawDamageShield(damage, damagedFaction, pos, crit);
	}

	public static void DrawDamageArmor(int damage, int damagedFaction, Vector3 pos, bool crit)
	{
		NumberDraw.instance.DrawDamageArmor(damage, damagedFaction, pos, crit);
	}
}
