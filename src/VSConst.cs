/*
 * Collects the game's tuning numbers and the small formulas built on them: battle layout
 * coordinates, unit, turret and skill name lists with their sort orders, economy costs, battle
 * timings, driver slot prices and sorting-layer offsets. Most values are constants, but the
 * arrays, dictionaries and a few numbers are static fields, so other code can change them at
 * runtime. The formulas are arithmetic on their arguments, except those that read VSWorldData for
 * VIP state, endless level, mission progress or video views.
 */
using UnityEngine;
using System.Collections.Generic;

class VSConst
{
    public const int playerFaction = 1;
    public const int alienFaction = 2;
    public const int rebelFaction = 3;

    /// <summary>
    /// Evaluates to 1.0, so the battlefield half sizes below stay 1200 and 2200.
    /// </summary>
    const float f = 30.0f / 30.0f;
    //关卡布局参数
    public const int battleVSMoveChannelCount = 3;
    /// <summary>
    /// One X position for each of the battleVSMoveChannelCount channels, in order left, center,
    /// right.
    /// </summary>
    public static float[] battleVSmoveChannelPosX = { -800, 0, 800 }; //战斗动态出兵时三个路线X坐标
    public const float battleVSmoveChannelHalfWidth = 300f; //战斗动态出兵时出兵点在X坐标向左右偏移一定范围

    public const int subChannelCount = 11;
    public const float subChannelSpace = 60f; //子通道间距
    /// <summary>
    /// The offsets are listed as 0, +50, +100, -100, -50, so index 0 is the center.
    /// </summary>
    public static float[] subChannelPos = { 0f, 50f, 100f, -100f, -50f };


    public static float battleVSFaraway = 5000f; //Y坐标，地图以上远方
    public static float battleVSStartPosY = 2000f; //友方默认出战出击Y坐标
    public static float battleVSBasePosY = 2000f; //友方默认战斗基准点Y坐标 只做坐标基准使用 无实际逻辑功能

    public static float battleFieldHalfX = 1200f * f; //战场区域X 世界坐标
    public static float battleFieldHalfY = 2200f * f; //战场区域Y 世界坐标

    public static string[] units0 =
    {
        "Human_Fighter",
        "Human_Ranger", 
        "Human_Rogue",
        "Human_Frigate",
        "Human_Flash",
        "Human_SmallTank",
        "Human_Cruiser",
        "Human_Carry",
        "Human_Assassin",
        "Human_Bomber",
        "Human_Flamer",
        "Human_Shootgun",
        "Human_BattleShip",
        "Human_Tank",
        "Human_Guard",
        "Human_Medic",
        "Human_Carrier",
        "Human_Fortress",
        "Human_Factory",
        "Human_Flash_Elite",
        "Human_Tank_Elite",
        "Human_Carry_Elite",
        "Human_Bomber_Elite",
        "Human_Boss1",
        "Human_Boss2",
        "Human_Boss3",
        "Human_Boss4",
        "Human_Boss5",
    };

    /// <summary>
    /// Lists the same 18 hull types, in the same order, as the first 18 entries of units0, so a
    /// shared index pairs the two factions.
    /// </summary>
    public static string[] units1 =
    {
        "Alien_Fighter", 
        "Alien_Ranger",
        "Alien_Rogue",
        "Alien_Frigate",
        "Alien_Flash",
        "Alien_SmallTank",
        "Alien_Cruiser",
        "Alien_Carry",
        "Alien_Assassin",
        "Alien_Bomber",
        "Alien_Flamer",
        "Alien_Shootgun",
        "Alien_BattleShip",
        "Alien_Tank",
        "Alien_Guard",
        "Alien_Medic",
        "Alien_Carrier",
        "Alien_Fortress",
    };

    public static string[] turrets =
    {
       "Human_TurretNormal",
       "Human_TurretMissile",
       "Human_TurretLance",
       "Human_TurretAOE",
    };

    public static string[] skills =
    {
        "BaseLaser",
        "BaseAOEMissleGroup",
        "BaseShootGuard",
        "BaseDefenceField",
    };

    /// <summary>
    /// The values are ordering keys, not indices: 19 is skipped, and Human_Sapper and Human_Cannon
    /// have keys without appearing in units0. A duplicate key would throw during the type's static
    /// initialization the first time a static field of VSConst is read.
    /// </summary>
    public static Dictionary<string, int> unitSort = new Dictionary<string, int>
    {
        {"Human_Fighter",       1}, //1 神风
        {"Human_Ranger",        2}, //2 前身突击
        {"Human_Rogue",         3}, //1 枫
        {"Human_Frigate",       4}, //解锁 钻头炮 待后续调整
        {"Human_Flash",	        5}, //2 闪电号
        {"Human_SmallTank",     6}, //1 蒙奇
        {"Human_Sapper",        7}, //解锁 火链炮 待后续调整 当前脚本
        {"Human_Cruiser",       8}, //2 巡洋舰
        {"Human_Carry",         9}, //1 拖车
        {"Human_Assassin",      10}, //2 艾丽
        {"Human_Bomber",        11}, //2 乔乔
        {"Human_Flamer",        12}, //1.2+ 火船
        {"Human_Shootgun",      13}, //1.2+ 多燃号
        {"Human_Cannon",        14}, //解锁 至上核心 当前脚本
        {"Human_BattleShip",    15}, //1.2+ 战巡
        {"Human_Tank",          16}, //1.2+ 鼎特
        {"Human_Guard",         17}, //1.2+ 磐石
        {"Human_Medic",         18}, //1.2+ 修理舰
        {"Human_Carrier",       20}, //3  航空母舰
        {"Human_Fortress",      21}, //待定 老人与海
        {"Human_Factory",       22}, //待定 基地船
        {"Human_Flash_Elite",   23}, //3 雷电号
        {"Human_Carry_Elite",   24}, //3 拖车6
        {"Human_Bomber_Elite",  25}, //3 巡航聚变
        {"Human_Tank_Elite",    26}, //3 鼎铛
        {"Human_Boss1",         27}, //2 龙宫丸
        {"Human_Boss2",         28}, //3 猎户座
        {"Human_Boss3",         29}, //3 月读命
        {"Human_Boss4",         30}, //3 轰天雷
        {"Human_Boss5",         31}, //3 建筑师
    };

    public static Dictionary<string, int> turretSort = new Dictionary<string, int>
    {
       {"Human_TurretNormal",   1},
       {"Human_TurretMissile",  2},
       {"Human_TurretLance",    3},
       {"Human_TurretAOE",      4},
    };

    /// <summary>
    /// Unlike turretSort, the keys start at 0, and BasePointAdd has a key though it is absent from
    /// skills.
    /// </summary>
    public static Dictionary<string, int> skillSort = new Dictionary<string, int>
    {
        { "BaseLaser",          0},
        { "BasePointAdd",       1},
        { "BaseAOEMissleGroup", 2},
        { "BaseShootGuard",     3},
        { "BaseDefenceField",   4},
    };

    //存档计算数值----------------------------------------------
    public static int chestMoneyBase = 100; //基础原料0
    public const int defaultUnitUnlockCost = 5000; //默认战舰解锁
    public const int defaultSkillUnlockCost = 6000; //默认技能解锁
    public const int defaultTurretUnlockCost = 6000; //默认炮塔解锁

    // 贪婪相关
    public const float greedBaseMoney = 3.0f;
    /// <summary>
    /// greedBaseMoney, this step per level above 1, and greedProb feed the greed formulas in
    /// VSGlobalBattle.
    /// </summary>
    public const float greedLevelUpMoney = 0.1f;
    public const float greedProb = 7.0f;

    //战斗数值--------------------------------------------------------
    public const int battelGetMoneyMaxLimit = 3000; //战斗中获得原料上限
    public const int battlePopTextCharSize = 16;
    public const int battlePopTextFontSize = 42;

    public const int battlePlayerInitPoint = 6; //战斗点初始值
    public const float battlePlayerPointRecoverSpeed = 0.7f; //战斗点恢复速度
    public const float battlePlayerSkillPointRecoverSpeed = 0.35f; //技能点恢复速度

    public const float battleChannelCapturePointRecoverSpeed = 0.1f; //通道捕获恢复、流失速度

    public const float battleEnemySkillPointRecoverSpeed = 0.25f; //AI技能点恢复速度
    public const float battleAICheatSkillPointSpeedAdd = 0.05f; //AI作弊技能点恢复速度提升
    public const float battleHardModeBuildPointSpeed = 1.3f; //困难模式生产点恢复速度
    public const int battleHardModeInitBuildPoint = 12; //困难模式初始生产点
    /// <summary>
    /// The times are in seconds: 480 normally, 600 with a boss, 240 before a win is possible, and
    /// 300 for the three-star mark.
    /// </summary>
    public const float battleGameTime = 8 * 60.0f; //战斗基础时间
    public const float battleGameTimeInBoss = 10 * 60f;
    public const float battleGameEndingTime = 4 * 60.0f; //战斗基础可胜利时间
    public const float battleGameWinStarTime = 5 * 60.0f; //达到3星奖励的时间
    public const float battleGameWinStarTimeMin = 5.0f; //小于该时间则不会奖励任何赛胜利星的奖励

    public const float battleTurretShieldUnlockTime = 30.0f; //3.0支援护盾生效时间 30秒

    public const int pirateFatBattleCountReduceMinutes = 1; //远征胖子战HP减少导致的刷新加速标准 每分钟HP少于该值则缩短刷新时间（分钟）
    public const int settlementNextMinuts = 30; //联网验证结算VIP-MAX时间

    public const int maxTechPoint = 30;

    public static int[] shopBlueprintSetRefreshTimes = { 120, 100, 90, 80, 60 }; //货架刷新时间及科技树刷新影响 （分钟
    public const int shopVideoChestAddMinutes = 60; //广告宝箱增加刷新时间（分钟） 
    public const int techResetCost = 2000; //科技重置消费
    /// <summary>
    /// This is static rather than const, so the cost can be changed at runtime, unlike fuelPrice
    /// below.
    /// </summary>
    public static int battleFuelCost = 1; //战斗燃料消耗
    public const int fuelPrice = 500; //燃料购买基础价格
    public const int fuelPriceAdd = 400; //燃料购买递增价格
    public const int fuelPriceReduceMinutes = 10; //降价标准
    public const int blueprintChestPrice = 3000; //蓝图箱购买基础价格
    public const int shopVideoRewardLevelAdd = 100; //视频奖励科技树影响等级
    public const int goldAmount = 20000; //GM永久VIP额度

    public static int[] signMoney = { 2000, 3000, 4000, 5000, 6000 };
    public static float[] fastBattleRewareFactor = { 1.25f, 2.0f };
    public const float fastBattleWinProb = 90f;
    public const float fastBattleWinHardProb = 80f;

    //驱动器
    public const int MAX_LEVEL = 30; //默认等级上限
    public const int driverMaxLevel = 5; //战舰驱动器等级上限
    public const int driverOtherMaxLevel = 5; //炮塔、技能、基地驱动器等级上限
    public const int driverUnitSlotCount = 5; //战舰驱动器槽数量
    public const int driverOtherSlotCount = 5; //炮塔、技能、基地驱动器槽数量
    /// <summary>
    /// Aliases of the slot counts, so each maximum stays equal to its count when the counts change.
    /// </summary>
    public const int maxDriverSlotCountUnit = driverUnitSlotCount;
    public const int maxDriverSlotCountBaseSkicll = driverOtherSlotCount;
    /// <summary>
    /// One price per slot, five entries to match driverUnitSlotCount; the list for other slots
    /// rises faster, to 20000 for the fifth slot.
    /// </summary>
    public static int[] driverSlotUnlockMoneyCost = { 1000, 2000, 3000, 4000, 5000 };
    public static int[] driverSlotOtherUnlockMoneyCost = { 1000, 3000, 5000, 10000, 20000 };
    public const int driverUnitInstallMoneyCost = 1200; //战舰驱动器安装
    public const int driverUnitInstallBlueprintCost = 15; //战舰驱动器安装
    public const int driverOtherInstallMoneyCost = 1800;  //炮塔、技能、基地驱动器安装
    public const int driverOtherInstallBlueprintCost = 25;  //炮塔、技能、基地驱动器安装
    public const int driverUnitLevelUpMoneyCostBase = 800; //战舰驱动器1级
    public const int driverUnitLevelUpBlueprintCostBase = 5; //战舰驱动器1级
    public const int driverOtherLevelUpMoneyCostBase = 1200;  //炮塔、技能、基地驱动器1级
    public const int driverOtherLevelUpBlueprintCostBase = 14; //炮塔、技能、基地驱动器1级
    public const int driverUnitLevelUpMoneyCostAdd = 500; //战舰驱动器升级价格 X=500
    public const int driverUnitLevelUpBlueprintCostAdd = 3;  //战舰驱动器升级价格 X=3
    public const int driverOtherLevelUpMoneyCostAdd = 1000;  //炮塔、技能、基地驱动器升级价格 X=1000
    public const int driverOtherLevelUpBlueprintCostAdd = 12;  //炮塔、技能、基地驱动器升级价格 X=12
    public const int driverUnitLevelUpMoneyCostQualityAdd = 700;//战舰驱动器升级价格 Y=700
    public const int driverUnitLevelUpBlueprintCostQualityAdd = 5;  //战舰驱动器升级价格 Y=5
    public const int driverOtherLevelUpMoneyCostQualityAdd = 1800;  //炮塔、技能、基地驱动器升级价格 Y=1800
    public const int driverOtherLevelUpBlueprintCostQualityAdd = 18;  //炮塔、技能、基地驱动器升级价格 Y=18
    public const int driverResetMoneyCost = 2000; //驱动器重置价格

    //消耗数值----------------------------------------------------------
    public static Color uiColorError = Color.red;
    //商人
    public const float dodgeMaxLimit = 80.0f;
    public const float critProbMaxLimit = 60.0f;
    public const int blueprint2Money = 60; //3星解析原料

    /// <summary>
    /// Example: level 1 with factor 1 costs 325; level 3 with factor 1.5 costs (325 + 150) * 1.5 =
    /// 712.5, rounded up to 713.
    /// </summary>
    public static int GetDefaultLevelUpMoneyCost(int level, float factor)
    {
        return Mathf.CeilToInt((325 + (level - 1) * 75) * factor);
    }

    /// <summary>
    /// The arithmetic is integer, so the rounding has no effect; level 1 costs 700 and level 5
    /// costs 700 + 4 * 160 = 1340.
    /// </summary>
    public static int GetSkillLevelUpMoneyCost(int level)
    {
        return Mathf.CeilToInt(700 + (level - 1) * 160);
    }

    /// <summary>
    /// Level 1 costs 500 and level 2 costs 620.
    /// </summary>
    public static int GetTurretLevelUpMoneyCost(int level)
    {
        return Mathf.CeilToInt(500 + (level - 1) * 120);
    }

    /// <summary>
    /// Level 4 costs 600 + 3 * 300 = 1500; a level of 0 or below would go under 600.
    /// </summary>
    public static int GetBaseLevelUpMoneyCost(int level)
    {
        return 600 + (level - 1) * 300;
    }

    /// <summary>
    /// Level 2 needs 3000 experience.
    /// </summary>
    public static int GetBaseLevelUpExperience(int level)
    {
        return 1000 + (level - 1) * 2000;
    }

    public static int GetDefaultStarUpTechCost(int star)
    {
        return 100 + star;
    }

    public static int GetBaseStarUpTechCost(int star)
    {
        return 100 + star;
    }

    public static int GetBaseStarUpMoneyCost(int star)
    {
        // Star 1 costs 99999 + 9999 = 109998.
        return 99999 + star * 9999;
    }

    /// <summary>
    /// Example with baseValue 100, quality 2, valueRate 1 and level 3: fraBase = 100 / 10 * 3 = 30
    /// and valBase = 300, so the cost is 150 + 2 * 30 = 210. Quality is offset by 1, so quality 0
    /// still has a price.
    /// </summary>
    public static int GetPartLevelUpCost(PartData partData)
    {
        int baseValue = PartDefine.GetBaseValue(partData.name);
        int fraBase = Mathf.RoundToInt(baseValue / 10f * (partData.quality + 1) * partData.valueRate);
        int valBase = Mathf.RoundToInt(baseValue * (partData.quality + 1) * partData.valueRate);
        return valBase / 2 + (partData.level - 1) * fraBase;
    }

    /// <summary>
    /// Uses the same terms as the level-up cost but with the full valBase, so the part in that
    /// example sells for 300 + 60 = 360.
    /// </summary>
    public static int GetPartSellMoney(PartData partData)
    {
        int baseValue = PartDefine.GetBaseValue(partData.name);
        int fraBase = Mathf.RoundToInt(baseValue / 10f * (partData.quality + 1) * partData.valueRate);
        int valBase = Mathf.RoundToInt(baseValue * (partData.quality + 1) * partData.valueRate);
        return valBase + (partData.level - 1) * fraBase;
    }

    /// <summary>
    /// Ten times valBase; the part in the level-up example gives 3000.
    /// </summary>
    public static int GetPartDesignRandomProductMoneyCost(PartData partData)
    {
        int baseValue = PartDefine.GetBaseValue(partData.name);
        int valBase = Mathf.RoundToInt(baseValue * (partData.quality + 1) * partData.valueRate);
        return valBase * 10;
    }

    public static int GetPartDesignSellMoney(PartData partData)
    {
        int baseValue = PartDefine.GetBaseValue(partData.name);
        int valBase = Mathf.RoundToInt(baseValue * (partData.quality + 1) * partData.valueRate);
        // Integer division drops the half, so a valBase of 301 sells for 150.
        return valBase / 2;
    }

    public static int fuelIncMinutes
    {
        get
        {
            // Returns 15 for VIP players, else 30.
            return VSWorldData.info.isVip ? 15 : 30;
        }
    }

    public static int GetEndlessRewardBase()
    {
        // Rises by 60 per endless level: level 1 gives 500 and level 5 gives 740.
        return 500 + 60 * (VSWorldData.endless.levelId - 1);
    }

    public static int GetPirateRewardBase(int level, bool isHardMode)
    {
        // The level does not affect the result: 500 in hard mode, 325 otherwise.
        return isHardMode ? 500 : 325;
    }

    public static int GetMisssionRewardBase(int id, bool isHardMode)
    {
        // The conditional binds loosest, so hard mode is a flat 500 and only normal mode adds 3
        // per mission; for example, id 11 gives 405.
        return isHardMode ? 500 : 375 + (id - 1) * 3;
    }

    public static int GetTechPointCost(int curTechPoint)
    {
        // Each point adds 100, so a curTechPoint of 3 gives 800.
        return 500 + curTechPoint * 100;
    }

    public static bool IsEndlessModeOpen()
    {
        return VSWorldData.missionPass.IsPass(10, -1);
    }

    public static int shopVideoReward
    {
        get
        {
            // Views count only up to 100, so the reward tops out at 100 * 50 + 1000 = 6000; 30
            // views give 2500.
            var vct = Mathf.Min(shopVideoRewardLevelAdd, VSWorldData.info.videoViewCount);
            return vct * 50 + 1000;
        }
    }

    public static int GetShopVideoRewardBase(int curTechPoint)
    {
        // Uses the same formula as GetTechPointCost.
        return 500 + curTechPoint * 100;
    }

    public const int endlessModeBluepringGetBase = 14;
    public const int endlessModeBluepringGetAdd = 2;
    public const int endlessModeMaxTryCount = 3; //无尽模式最大重试次数

    public const float chestFuelInsteadMoneyProb = 30; //用燃料代替(10%)基础原料 (20%)仿真原料 (30%)科学知识

    public const int sortLayerUnitRange = 100; //每艘船占用的layer长度
    /// <summary>
    /// Of the three order offsets, flame sorts lowest and shield highest.
    /// </summary>
    public const int sortLayerFlameOrder = -10; //flame特效layersortOrder
    public const int sortLayerEffectOrder = 20; //effect层特效layersortOrder
    public const int sortLayerShieldOrder = 30; //护盾sortOrder

    public const string version = "1.6";
}
