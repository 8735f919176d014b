using UnityEngine;

public enum ItemType {
	Part,
	Money,
	Bill,
}

/// <summary>
/// Values are stored, so existing entries must keep their numbers.
/// </summary>
public enum PartFragmentType {// can't modify!!!要新增的话，在通用碎片标签下面增加，不要破坏原有的标签数值
	WeaponHeavy,		//0
	WeaponLight,		//1
	ModuleSkill,		//2
    ShieldGen,			//3
    Armor,				//4
    ModuleNormal,		//5

	/// <summary>
	/// Entries before __Count are the real fragment kinds; its value, 6, is their count.
	/// </summary>
	__Count,		//modify this, don't remove, 6
	_MainFrame,			//主框架碎片
	_Error,             //低级碎片
}

/// <summary>
/// type selects the meaning of the rest; partType and quality apply to parts.
/// </summary>
public struct ItemData {
    public ItemType 	type;            
    public int   		value;            
    public PartType	    partType;
    public int	        quality;
    public bool         special;			//如果为true类型是特殊类型 包括世界守护者 远征守护者 全体守护者
	public string		specialName;		//特殊名 就是类型
    public float        qualityProbAdd;
}
