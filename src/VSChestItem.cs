/*
 * Configures one reward slot of a chest UI and builds its claim text. A setter picks the reward,
 * fills the shared fields (rewardType, count, blueprintName, partData, customUnitName, _descStr)
 * and paints the child icon, label and background. Money and fuel amounts come from fixed random
 * ranges scaled by tier. Blueprint and unlock rewards come from VSWorldData.reserach and fall back
 * to money when the result is flagged isBad. Parts come from PartRandom or PartDesign and take
 * their color from the part's quality. GetStr then reads those fields back, so a setter must run
 * before it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VSChestItem : MonoBehaviour
{
	/// <summary>
	/// Values stored in rewardType; GetStr and the setters branch on them, so each setter must
	/// write the matching one.
	/// </summary>
	public const int rewardTypeMoney = 0;

	public const int rewardTypeBlueprint = 1;

	public const int rewardTypeFuel = 2;

	public const int rewardTypePart = 3;

	public const int rewardTypeCustomUnit = 4;

	/// <summary>
	/// Background colors per tier: 1 to 3 follow the level or count tier, and 4 marks special
	/// blueprints and unlocks.
	/// </summary>
	public Color itemColor4;

	public Color itemColor3;

	public Color itemColor2;

	public Color itemColor1;

	public Color itemColor0;

	/// <summary>
	/// Current background color, kept so that SetFocusColor can restore or dim it; each setter that
	/// paints the background writes it too.
	/// </summary>
	[HideInInspector]
	public Color itemColor;

	[HideInInspector]
	public int rewardType;

	[HideInInspector]
	public string blueprintName;

	/// <summary>
	/// Meaning depends on rewardType: an amount of money or fuel, or whatever count the research
	/// lookup returned for a blueprint.
	/// </summary>
	[HideInInspector]
	public int count;

	private Image icon;
	[HideInInspector]
	public Text text;

	/// <summary>
	/// Text used by GetStr for blueprint and part rewards; the money and fuel setters leave it
	/// unchanged.
	/// </summary>
	private string _descStr;

	[HideInInspector]
	public PartData partData;

	[HideInInspector]
	public string customUnitName;

	/// <summary>
	/// The icon must be child 0 and the label child 1; every setter writes through these
	/// references, so Awake has to run before any setter.
	/// </summary>
	private void Awake()
	{
		icon = transform.GetChild(0).GetComponent<Image>();
		text = transform.GetChild(1).GetComponent<Text>();
	}
	/// <summary>
	/// Builds the claim message from rewardType, for example "Get 3500 Money". The part branch adds
	/// no space after "Get", and custom units fall through to an empty string.
	/// </summary>
	public string GetStr()
	{
		if(rewardType == VSChestItem.rewardTypeBlueprint)
		{
			return CibaLocalization.GetUI("Get") + " " + this._descStr;
		}
		if(rewardType == VSChestItem.rewardTypeMoney)
		{
			return CibaLocalization.GetUI("Get") + " " + this.count.ToString() + " " + CibaLocalization.Get("Money");
		}
		if(rewardType == VSChestItem.rewardTypeFuel)
		{
			return CibaLocalization.GetUI("Get") + " " + this.count.ToString() + " " + CibaLocalization.Get("Fuel");
		}
		if(rewardType == VSChestItem.rewardTypePart)
		{
			return CibaLocalization.GetUI("Get") + this._descStr;
		}
		return string.Empty;
	}
	/// <summary>
	/// Fixed reward of 3500 money, shown with the tier-3 icon and color regardless of level.
	/// </summary>
	public void SetSpecialMoney()
	{
		this.rewardType = VSChestItem.rewardTypeMoney;

		string path = "GUI/MoneyIcon/Money3";
		this.icon.sprite = Resources.Load<Sprite>(path);
		this.count = 3500;
		this.GetComponent<Image>().color = this.itemColor = this.itemColor3;
		this.text.text = this.count.ToString() + " " + CibaLocalization.Get("Money");
		this.text.color = Color.yellow;
	}
	public void SetMoney(int level, bool disableTurnFuel = false)
	{
		// Can swap the money for fuel: this needs the fuel switch enabled, a level of 2 or lower,
		// and fuel at or below half of maxFuel. Random.Range(0, 100) returns 0 to 99, so values
		// below 30 give a 30% chance.
		if(!disableTurnFuel && level <= 2 && VSWorldData.info.fuel <= VSWorldData.info.maxFuel / 2L && UnityEngine.Random.Range(0, 100) < 30f)
		{			
			this.SetFuel(level);
		}
		else
		{
			this.rewardType = VSChestItem.rewardTypeMoney;

			int level2 = VSWorldData.fleet.baseInfo.level;
		
			string path = string.Empty;
			// The integer Random.Range excludes its upper bound, so level 3 gives 32–38, level 2
			// gives 20–25 and any other level gives 8–12, each multiplied by chestMoneyBase.
			if(level == 3)
			{
				path = "GUI/MoneyIcon/Money3";
				this.icon.sprite = Resources.Load<Sprite>(path);
				this.count = UnityEngine.Random.Range(32, 39) * VSConst.chestMoneyBase;
			}
			else if(level == 2)
			{
				path = "GUI/MoneyIcon/Money2";
				this.icon.sprite = Resources.Load<Sprite>(path);
				this.count = UnityEngine.Random.Range(20, 26) * VSConst.chestMoneyBase;
			}
			else
			{
				path = "GUI/MoneyIcon/Money1";
				this.icon.sprite = Resources.Load<Sprite>(path);
				this.count = UnityEngine.Random.Range(8, 13) * VSConst.chestMoneyBase;
			}
			
			// Levels outside 1–3 get the Money1 icon but leave the background and itemColor as
			// they were.
			switch(level)
			{
			case 1:
				this.GetComponent<Image>().color = this.itemColor = this.itemColor1;
				break;
			case 2:
				this.GetComponent<Image>().color = this.itemColor = this.itemColor2;
				break;
			case 3:
				this.GetComponent<Image>().color = this.itemColor = this.itemColor3;
				break;
			}
			
			this.text.text = this.count.ToString() + " " + CibaLocalization.Get("Money");
			this.text.color = Color.yellow;
		}
	}
	public void SetFuel(int level)
	{
		this.rewardType = VSChestItem.rewardTypeFuel;
		
		// Levels of 2 and above are clamped to 2: tier 2 grants 6–10 fuel and the lower tier
		// grants 3–5, with the upper bound excluded.
		if(level >= 2)
		{
			level = 2;
			string path = "GUI/FuelIcon/Fuel2";
			this.icon.sprite = Resources.Load<Sprite>(path);
			this.count = UnityEngine.Random.Range(6, 11);
		}
		else
		{
			string path = "GUI/FuelIcon/Fuel1";
			this.icon.sprite = Resources.Load<Sprite>(path);
			this.count = UnityEngine.Random.Range(3, 6);
		}
		
		switch(level)
		{
		case 1:
			this.GetComponent<Image>().color = this.itemColor = this.itemColor1;
			break;
		case 2:
			this.GetComponent<Image>().color = this.itemColor = this.itemColor2;
			break;
		}
		
		// Caps the grant at the space left in the tank, for example maxFuel 20 and fuel 17 turn 6
		// into 3; a full tank gives 0.
		if(this.count + VSWorldData.info.fuel > VSWorldData.info.maxFuel)
		{
			this.count = (int)(VSWorldData.info.maxFuel - VSWorldData.info.fuel);
		}
		
		this.text.text = this.count.ToString() + " " + CibaLocalization.Get("Fuel");
		this.text.color = new Color(0, 0.93333334f, 1f, 1f);
	}
	public void SetMoneyByCount(int count)
	{
		this.rewardType = VSChestItem.rewardTypeMoney;
		
		int level = VSWorldData.fleet.baseInfo.level;
		
		// Only counts of 3000 or more are kept as given. From 2000 to 2999 the count is rerolled
		// to 20–25 × chestMoneyBase, and below 2000 to 8–12 × chestMoneyBase, so the shown amount
		// can differ from the argument.
		if(count >= 3000)
		{
			string path = "GUI/MoneyIcon/Money3";
			this.icon.sprite = Resources.Load<Sprite>(path);
			
			this.GetComponent<Image>().color = this.itemColor = this.itemColor3;
		}
		else if(count >= 2000)
		{
			string path = "GUI/MoneyIcon/Money2";
			this.icon.sprite = Resources.Load<Sprite>(path);
			count = UnityEngine.Random.Range(20, 26) * VSConst.chestMoneyBase;

			this.GetComponent<Image>().color = this.itemColor = this.itemColor2;
		}
		else
		{
			string path = "GUI/MoneyIcon/Money1";
			this.icon.sprite = Resources.Load<Sprite>(path);
			count = UnityEngine.Random.Range(8, 13) * VSConst.chestMoneyBase;
			
			this.GetComponent<Image>().color = this.itemColor = this.itemColor1;
		}
		
		this.count = count;
		this.text.text = count.ToString() + " " + CibaLocalization.Get("Money");
		this.text.color = Color.yellow;
	}
	/// <summary>
	/// Asks research for a blueprint of this level. On isBad it hands off to SetMoney, which
	/// overwrites rewardType and may even produce fuel.
	/// </summary>
	public void SetRandomBlueprint(int level)
	{
		this.rewardType = VSChestItem.rewardTypeBlueprint;
		
		VSResearch.RandomRewardInfo item = VSWorldData.reserach.RandomBlueprint(level);
		
		if(item.isBad)
		{
			this.SetMoney(level, false);
			return;
		}
		
		switch(level)
		{
		case 1:
			this.GetComponent<Image>().color = this.itemColor = this.itemColor1;
			break;
		case 2:
			this.GetComponent<Image>().color = this.itemColor = this.itemColor2;
			break;
		case 3:
			this.GetComponent<Image>().color = this.itemColor = this.itemColor3;
			break;
		}
		
		this.icon.sprite = item.image;
		this.text.text = item.desc;
		this.count = item.count;
		this._descStr = item.descStr;
		this.blueprintName = item.name;
	}
	public void SetRandomBlueprintByCount(int count)
	{
		this.rewardType = VSChestItem.rewardTypeBlueprint;
		
		VSResearch.RandomRewardInfo item = VSWorldData.reserach.RandomBlueprintByCount(count);		
		if(item.isBad)
		{
			// Fallback converts the blueprint count to money at 60 per unit: 50 becomes 3000 and
			// is kept as is, while 40 becomes 2400 and falls into the rerolled 2000 tier.
			this.SetMoneyByCount(count * 60);
			return;
		}

		if(count >= 100)
		{
			this.GetComponent<Image>().color = this.itemColor = this.itemColor3;
		}

		// Tier from the requested count: 60 or more uses color 3, 35 to 59 uses color 2, anything
		// lower uses color 1.
		if(count >= 60)
		{
			this.GetComponent<Image>().color = this.itemColor = this.itemColor3;
		}
		else if(count >= 35)
		{
			this.GetComponent<Image>().color = this.itemColor = this.itemColor2;	
		}
		else
		{
			this.GetComponent<Image>().color = this.itemColor = this.itemColor1;
		}
		
		this.icon.sprite = item.image;
		this.text.text = item.desc;			
		this._descStr = item.descStr;
		this.count = item.count;
		this.blueprintName = item.name;
	}
	/// <summary>
	/// Named blueprint with the special color 4. The fallback SetMoney(3) can never turn into fuel,
	/// because the fuel swap needs a level of 2 or lower.
	/// </summary>
	public void SetSpecialBlueprint(string name)
	{
		this.rewardType = VSChestItem.rewardTypeBlueprint;
		
		VSResearch.RandomRewardInfo item = VSWorldData.reserach.SpeciallBlueprint(name);
		
		if(item.isBad)
		{
			this.SetMoney(3, false);
			return;
		}
		
		this.GetComponent<Image>().color = this.itemColor = this.itemColor4;
	
		this.icon.sprite = item.image;
		this.text.text = item.desc;
		this.count = item.count;
		this._descStr = item.descStr;
		this.blueprintName = item.name;
	}
	/// <summary>
	/// Same flow as SetRandomUnlock: a random unlock, optionally limited to the given type, shown
	/// with color 4 and falling back to level-3 money.
	/// </summary>
	public void SetSpecialRandomUnlock(bool specifyType = false, GenericType type = GenericType.Unit)
	{
		this.rewardType = VSChestItem.rewardTypeBlueprint;
		
		VSResearch.RandomRewardInfo item = VSWorldData.reserach.RandomUnlock(specifyType, type);
		
		if(item.isBad)
		{
			this.SetMoney(3, false);
			return;
		}
		
		this.GetComponent<Image>().color = this.itemColor = this.itemColor4;
		
		this.icon.sprite = item.image;
		this.text.text = item.desc;
		this.count = item.count;
		this._descStr = item.descStr;
		this.blueprintName = item.name;
	}

	/// <summary>
	/// Unlocks the named item through SpecialUnlock and fills the same fields as the other
	/// blueprint setters.
	/// </summary>
	public void SetSpecialUnlock(string name)
	{
		this.rewardType = VSChestItem.rewardTypeBlueprint;

		VSResearch.RandomRewardInfo item = VSWorldData.reserach.SpecialUnlock(name);
		
		if(item.isBad)
		{
			this.SetMoney(3, false);
			return;
		}
		
		this.GetComponent<Image>().color = this.itemColor = this.itemColor4;
		
		this.icon.sprite = item.image;
		this.text.text = item.desc;
		this.count = item.count;
		this._descStr = item.descStr;
		this.blueprintName = item.name;
	}
	
	public void SetRandomUnlock(bool specifyType = false, GenericType type = GenericType.Unit)
	{
		this.rewardType = VSChestItem.rewardTypeBlueprint;
		
		VSResearch.RandomRewardInfo item = VSWorldData.reserach.RandomUnlock(specifyType, type);
		
		if(item.isBad)
		{
			this.SetMoney(3, false);
			return;
		}
		
		this.GetComponent<Image>().color = this.itemColor = this.itemColor4;
		
		this.icon.sprite = item.image;
		this.text.text = item.desc;
		this.count = item.count;
		this._descStr = item.descStr;
		this.blueprintName = item.name;
	}

	/// <summary>
	/// Focused items show itemColor at full opacity. Unfocused ones scale the color by 0.7, pass it
	/// through VSUtils.Alpha with 1f, and drop the CanvasGroup alpha to 0.7. This needs a
	/// CanvasGroup on the same object.
	/// </summary>
	public void SetFocusColor(bool yes)
	{
		if(yes)
		{
			this.GetComponent<Image>().color = this.itemColor;
			this.GetComponent<CanvasGroup>().alpha = 1f;
		}
		else
		{
			this.GetComponent<Image>().color = VSUtils.Alpha(itemColor * 0.7f, 1f);
			this.GetComponent<CanvasGroup>().alpha = 0.7f;
		}
	}
	/// <summary>
	/// Part setters share one pattern: create the part, color it by quality, load the icon named
	/// after the part, and use one localized name as both label and _descStr. blueprintName holds
	/// the part name.
	/// </summary>
	public void SetRandomPart(int q)
	{
		this.rewardType = VSChestItem.rewardTypePart;
		this.partData = PartRandom.CreatePart(q);
		this.GetComponent<Image>().color = this.itemColor = PartQuality.GetColor(this.partData.quality);
		
		this.icon.sprite = Resources.Load<Sprite>("GUI/PartIcon/" + this.partData.name);
		this.text.text = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this._descStr = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this.blueprintName = this.partData.name;
	}
	
	public void SetRandomPart(PartFragmentType ft, int q)
	{
		this.rewardType = VSChestItem.rewardTypePart;
		this.partData = PartRandom.CreatePart(ft, q);
		this.GetComponent<Image>().color = this.itemColor = PartQuality.GetColor(this.partData.quality);
		
		this.icon.sprite = Resources.Load<Sprite>("GUI/PartIcon/" + this.partData.name);
		this.text.text = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);;
		this._descStr = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this.blueprintName = this.partData.name;
	}
	
	public void SetRandomPart()
	{
		this.rewardType = VSChestItem.rewardTypePart;
		this.partData = PartRandom.CreatePart();
		this.GetComponent<Image>().color = this.itemColor = PartQuality.GetColor(this.partData.quality);
		
		this.icon.sprite = Resources.Load<Sprite>("GUI/PartIcon/" + this.partData.name);
		this.text.text = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this._descStr = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this.blueprintName = this.partData.name;
	}
	
	/// <summary>
	/// Builds the part from a random design entry instead of PartRandom; the rest matches the other
	/// part setters.
	/// </summary>
	public void SetDesignPart()
	{
		this.rewardType = VSChestItem.rewardTypePart;
		this.partData = PartDesign.CreatePartData(PartDesignDefine.Random());
		this.GetComponent<Image>().color = this.itemColor = PartQuality.GetColor(this.partData.quality);
		
		this.icon.sprite = Resources.Load<Sprite>("GUI/PartIcon/" + this.partData.name);
		this.text.text = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this._descStr = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this.blueprintName = this.partData.name;
	}
	
	public void SetPart(string name, int q)
	{
		this.rewardType = VSChestItem.rewardTypePart;
		this.partData = PartRandom.CreatePart(name, q);
		this.GetComponent<Image>().color = this.itemColor = PartQuality.GetColor(this.partData.quality);
		
		this.icon.sprite = Resources.Load<Sprite>("GUI/PartIcon/" + this.partData.name);
		this.text.text = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this._descStr = CibaLocalization.GetCore(string.Empty + PartDefine.GetType(this.partData.name), string.Empty + this.partData.name);
		this.blueprintName = this.partData.name;
	}
	
	/// <summary>
	/// Custom units use a fixed orange background and a localized "AssembleUnit" label. GetStr has
	/// no branch for this type and returns an empty string.
	/// </summary>
	public void SetCustomUnit(string name)
	{
		this.customUnitName = name;
		this.rewardType = VSChestItem.rewardTypeCustomUnit;
		this.GetComponent<Image>().color = this.itemColor = new Color(1f, 0.5f, 0);
		
		this.icon.sprite = Resources.Load<Sprite>("GUI/CustomUnitIcon/" + name);
		this.text.text = CibaLocalization.GetCore("AssembleUnit", name);
		this._descStr = CibaLocalization.GetCore("AssembleUnit", name);
		this.blueprintName = name;
	}
}
