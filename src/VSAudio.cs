using UnityEngine;

/// <summary>
/// Numbers follow the trailing notes, so new sounds go before __Count and existing entries keep
/// their order.
/// </summary>
public enum VSAudio {
	None                   = 0,
	FireNormal,        //1普通发射
	FireFlash,         //2闪光发射
	FireIon,           //3离子发射
	FireLance,         //4电磁锥发射
	EffectAOE,         //5AOE伤害命中
	EffectHit,         //6普通伤害命中
	EffectHitLarge,    //7普通伤害命中
	EffectExplode,     //8爆炸
	EffectFortress,    //9主堡炮击爆炸
	UIUnitAdd,         //10战场 增加兵种
	UIGetItem,         //11 获取道具至背包 按钮点击2
	UILoading,         //12 读图过程中
	UIMenuSwitch,      //13 菜单翻页 选项选择
	UIButtonClick,     //14 界面按钮点击
	UIError,           //15 点击不可操作的对象
	SkillCast,         //16 发射技能 使用掉落至战场的宝箱
	UILevelUp,         //17 升级 强化主船
	UIUnlock,          //18 装备升级 解锁
	UIUnitUse,         //19 载入兵种
	UIChestRoll,       //20 镶嵌宝箱点数增加0.1s
	UIChestOpen,       //21 宝箱打开
    UIChestGet,        //22 镶嵌宝箱的瞬间
    UIDriverInstall,   //23 箱子舱升级按钮
    UIDriverBuild,     //24 组合箱子
    UIDriverGiveUp,    //25 放弃舱内箱子
    UIPartInstall,     //26 组装
    UISell,            //27 出售
    UICancel,          //28 取消
    /// <summary>
    /// __Count is the number of sounds, counting None.
    /// </summary>
    __Count,
}
