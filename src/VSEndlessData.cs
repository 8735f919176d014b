/*
 * Holds the saved state of endless mode and generates a random mission for each level. Levels run
 * in cycles of six: (levelId - 1) % 6 gives a mini-boss at stage 2, a boss at stage 5 and a normal
 * battle otherwise, while (levelId - 1) / 6 sets the star. _CreateNewState rolls the planet's
 * look, builds the base mission through _CreateRandom, then appends event strings through the _Add
 * helpers, which all go through _RandomPick onto mission.eventList, and records matching messages
 * in enemyMsgList. New and JumpOver save afterwards; Reset leaves saving to the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using CibaLibs;
using UnityEngine;
using DG.Tweening;

[XmlRoot("VSEndlessData")]
public class VSEndlessData 
{
	public const string filename = "VSEndlessData";
	
	[XmlElement("Mission")]
	public VSMissionData.Mission mission;
	
	[XmlElement("LevelId")]
	public int levelId;
	
	[XmlElement("PlantSpriteName")]
	public string plantSpriteName;
	
	[XmlElement("PlantShadowId")]
	public int plantShadowId;
	
	[XmlElement("PlantRotate")]
	public int plantRotate;
	
	[XmlElement("PlantAgentId")]
	public int plantAgentId;
	
	[XmlElement("NebulaColor")]
	public string colorNebulaColor;
	
	[XmlElement("BattleCounter")]
	public int battleCounter;
	
	[XmlElement("EnemyMsgList")]
	public string enemyMsgList;
	
	[XmlElement("BestLevel")]
	public int bestLevel;
	
	[XmlElement("FirstIn")]
	public bool isFirstIn;
	
	public void Save()
	{
		DataUtils.SaveDataToSave(this, filename);
	}

	/// <summary>
	/// Moves to twenty levels below the best level reached, rebuilds that level's mission from
	/// scratch and saves.
	/// </summary>
	public void JumpOver()
	{
		// Dev
		levelId = bestLevel - 20;
		_CreateNewState(levelId);
		Save();
	}
	
	public void New()
	{
		// Each new level starts with three battles, which StartBattle counts down.
		battleCounter = 3;
		// bestLevel takes the level just finished before levelId advances: finishing level 9 with
		// bestLevel 7 sets bestLevel to 9 and moves on to level 10.
		if(levelId > bestLevel)
			bestLevel = levelId;
		_CreateNewState(levelId + 1);
		Save();
	}
	
	/// <summary>
	/// Starts over at level 1 without touching bestLevel and without saving.
	/// </summary>
	public void Reset()
	{
		battleCounter = 3;
		isFirstIn = true;
		_CreateNewState(1);
	}
	
	public void Lose()
	{
	}
	
	public void StartBattle()
	{
		battleCounter--;
	}
	
	private void _CreateNewState(int newLevelId)
	{
		// Hue spans the whole circle while saturation stays in 0.25 to 0.5 and value in 0.5 to
		// 0.75; the color is stored as a hex string.
		colorNebulaColor = VSUtils.ColorToHexStr(UnityEngine.Random.ColorHSV(0.0f,1.0f,0.25f,0.5f,0.5f,0.75f));
		// Picks a row of plantsInfo uniformly; column 0 of that row is the sprite name.
		var planetIndex = UnityEngine.Random.Range(0, VSEndlessPlanetHelper.plantsInfo.GetLength(0));
		plantSpriteName = VSEndlessPlanetHelper.plantsInfo[planetIndex, 0];
		
		// levelId must be set before _CreateRandom runs, because it reads levelId for
		// missionSpecialName and the third quest.
		levelId = newLevelId;
		// Integer Random.Range excludes its max, so the shadow id is 1 to 4, the rotation 0 to 359
		// and the agent id 0 to 9999.
		plantShadowId = UnityEngine.Random.Range(1, 5);
		plantRotate = UnityEngine.Random.Range(0, 360);
		plantAgentId = UnityEngine.Random.Range(0, 10000);
		
		// Example: level 12 gives star 1 and stage 5, a full boss; level 9 gives star 1 and stage
		// 2, a mini-boss.
		var star = (newLevelId - 1) / 6;
		var stage = (newLevelId - 1) % 6;
		
		// A fresh mission and empty strings come first, since every _Add helper appends to
		// eventList and each message is appended to enemyMsgList.
		mission = new VSMissionData.Mission();
		enemyMsgList = string.Empty;
		mission.eventList = string.Empty;
		
		if(stage == 2) // Boss Mini
		{
			// Boss stages always use faction 2, so _RandomPick keeps the Alien names.
			_CreateRandom(2, star);
			_AddBoss();
			_AddSpecialAttacker(2);
			enemyMsgList = enemyMsgList + "EnemyMsg_Boss;";
			mission.build.rocoverScaleOnBoss = 0.5f;
		}
		else if(stage == 5) // Boss
		{
			_CreateRandom(2, star);
			_AddBoss();
			
			// Rolls 0 and 1 each add one force set alongside the boss, so half of boss levels get
			// one; rolls 2 and 3 add none.
			var forceRoll = UnityEngine.Random.Range(0, 4);
			if(forceRoll == 0) // Force + Boss
			{
				_AddForceWithBoss1(2);
				enemyMsgList = enemyMsgList + "EnemyMsg_Force;";
			}
			else if(forceRoll == 1) // Force + Boss
			{
				_AddForceWithBoss2(2);
				enemyMsgList = enemyMsgList + "EnemyMsg_Force;";
			}
			
			enemyMsgList = enemyMsgList + "EnemyMsg_Boss;";
			_AddSpecialAttacker(2);
			mission.build.rocoverScaleOnBoss = 0.5f;
		}
		else // Normal
		{
			// Normal stages pick faction 3 or 2 with equal odds; faction 3 turns every Alien name
			// in the picked events into Human.
			var faction = UnityEngine.Random.Range(0, 2) == 0 ? 3 : 2;
			_CreateRandom(faction, star);
			
			if(UnityEngine.Random.Range(0, 2) == 0) // Tower
			{
				_AddTower(faction);
				enemyMsgList = enemyMsgList + "EnemyMsg_Tower;";
			}
			
			// Normal stages are 0, 1, 3 and 4, so the ship-group roll only happens on stages 3 and
			// 4.
			if(stage > 2 && UnityEngine.Random.Range(0, 2) == 0) // Ship Group
			{
				// Half of the ship groups get both force sets and the Force2 message; the rest get
				// one of the two at random.
				if(UnityEngine.Random.Range(0, 2) == 0)
				{
					_AddForce1(faction);
					_AddForce2(faction);
					enemyMsgList = enemyMsgList + "EnemyMsg_Force2;";
				}
				else
				{
					if(UnityEngine.Random.Range(0, 2) == 0) _AddForce1(faction);
					else _AddForce2(faction);
					enemyMsgList = enemyMsgList + "EnemyMsg_Force;";
				}
			}
			else
			{
				// Outside a ship group, half the time no force is added and Force0 is recorded;
				// otherwise one force set is added.
				if(UnityEngine.Random.Range(0, 2) == 0)
					enemyMsgList = enemyMsgList + "EnemyMsg_Force0;";
				else
				{
					if(UnityEngine.Random.Range(0, 2) == 0) _AddForce1(faction);
					else _AddForce2(faction);
					enemyMsgList = enemyMsgList + "EnemyMsg_Force;";
				}
			}
				
			// Every normal stage ends with one special attacker event, as both boss stages do.
			_AddSpecialAttacker(faction);
		}
	}
	
	public void AfterLoad()
	{
		// Rebuilds the special name from levelId after loading, the same value _CreateRandom sets.
		mission.missionSpecialName = "Endless" + levelId;
	}
	
	private void _CreateRandom(int faction, int star)
	{
		mission.missionSpecialName = "Endless" + levelId;
		// The enemy level is the player fleet level minus five, used for the base and for all
		// three units.
		var level = VSWorldData.fleet.baseInfo.level - 5;
		
		mission.id = 0;
		mission.faction = faction;
		mission.baseInfo.star = star;
		mission.baseInfo.level = level;
		mission.level = level;
		mission.star = star;
		
		mission.quest.quest1 = QuestType.DestroyBase;
		mission.quest.quest2 = QuestType.TurretNoDamaged;
		// (levelId-1) % 6 equal to 2 or 5 means the boss stages 2 and 5.
		if((levelId - 1) % 6 == 5 || (levelId - 1) % 6 == 2)
			mission.quest.quest3 = QuestType.EnemyBossKill;
		else
			mission.quest.quest3 = QuestType.WinInTime;
		mission.quest.questParam1 = 0;
		mission.quest.questParam2 = 3;
		mission.quest.questParam3 = 240;
		
		mission.aiPerference.rushLevel = UnityEngine.Random.Range(1, 3);
		mission.aiPerference.cheatLevel = 4;
		mission.build.initPoint = 12;
		mission.build.pointRecoverSpeed = (float)1.3;
		
		string[] skills = { "BaseAOEMissleCircle", "BaseAOEMissleArray", "BaseBigBomb", "BaseLaser"};
		// One base skill out of four, drawn uniformly.
		mission.skill = skills[UnityEngine.Random.Range(0, skills.Length)];
		
		if(faction == 3)
		{
			string[] turrets = { "Human_TurretNormal", "Human_TurretMissile", "Human_TurretAOE", "Human_TurretLance" };
			mission.turret = turrets[UnityEngine.Random.Range(0, turrets.Length)];
			mission.baseInfo.unitName = "Human_Base";
			
		}
		else
		{
			string[] turrets = { "Alien_TurretNormal", "Alien_TurretMissile", "Alien_TurretAOE", "Alien_TurretLance" };
			mission.turret = turrets[UnityEngine.Random.Range(0, turrets.Length)];
			mission.baseInfo.unitName = "Alien_Base";
		}
		
		string[] humanUnits = {
			"Fighter", "Ranger", "Frigate", "Flash",
			"SmallTank", "Cruiser", "Assassin", "Bomber", "Carry",
			"Flamer", "Shootgun", "BattleShip", 
			"Guard", "Tank", "Medic", "Fortress", "Carrier", "Factory"
			}; 

		string[] alienUnits = {
			"Fighter", "Ranger", "Frigate", "Flash",
			"SmallTank", "Cruiser", "Assassin", "Bomber", "Carry",
			"Flamer", "Shootgun", "BattleShip", 
			"Guard", "Tank", "Medic", "Fortress"};

		string prefix = string.Empty;
		string[] unitTypes;
			
		if(faction == 3)
		{
			prefix = "Human_";
			unitTypes = humanUnits;
		}
		else
		{
			prefix = "Alien_";
			unitTypes = alienUnits;
		}
		
		// Three lists indexed by UnitTypeNumber.Get of each unit's defence type; units whose index
		// falls outside 0 to 2 are left out.
		var groups = new List<string>[3];
		
		groups[0] = new List<string>();
		groups[1] = new List<string>();
		groups[2] = new List<string>();
		
		foreach(var unitType in unitTypes)
		{
			var unitName = prefix + unitType;
			var defenceType = SimpleUnitDefine.GetDefenceType( SimpleUnitDefine.GetUnitDoc(unitName) );
			var typeIndex = UnitTypeNumber.Get(defenceType);
			if(typeIndex >= 0 && typeIndex <= 2)
				groups[typeIndex].Add(unitName);
		}
		
		// Each row names the group for each of the three picks; row {0, 2, 2} takes one unit from
		// group 0 and two from group 2.
		var patterns = new int[,]{
			{0, 1, 2},
			{0, 1, 1},
			{0, 2, 2},
			{1, 1, 2},
			{1, 2, 2},
		};
		
		var picked = new string[3];
		var patternIndex = UnityEngine.Random.Range(0, 5);
		for(int i = 0; i < 3; ++i)
		{
			var groupIndex = patterns[patternIndex, i];
			// The pick is removed from its group, so a row that draws twice from one group gets
			// two different units; that group must hold at least as many units as the row takes
			// from it, or indexing the empty list throws.
			var pickIndex = UnityEngine.Random.Range(0, groups[groupIndex].Count);
			picked[i] = groups[groupIndex][pickIndex];
			groups[groupIndex].RemoveAt(pickIndex);
		}
		
		// Shuffles the three picks so the unit order does not follow the pattern's group order.
		CibaRandom.ArrayDisorder<string>(picked);
		
		// All three units share the mission's star and level.
		mission.units.Add(
			new VSPlayerUnitInfo() { 
			name = picked[0],
			star = star,
			level = level
		});
		
		mission.units.Add(
			new VSPlayerUnitInfo() { 
			name = picked[1],
			star = star,
			level = level
		});
		
		mission.units.Add(
			new VSPlayerUnitInfo() { 
			name = picked[2],
			star = star,
			level = level
		});
	}
	
	private void _AddBoss()
	{
		// One of all eight entries is drawn, mini-boss or full boss, whatever the stage; faction 2
		// is passed, so the names stay Alien.
		string[] events = 
		{
			"MEBossMini,Alien_Boss1a,1,yes,45,25,2,yes,yes;",
			"MEBossMini,Alien_Boss2a,1,yes,45,25,2,yes,yes;",
			"MEBossMini,Alien_Boss3a,3,yes,45,25,2,yes,yes;",
			"MEBossMini,Alien_Boss4a,3,yes,45,25,2,yes,yes;",

			"MEBoss,Alien_Boss1,1,no,45,15,3;",
			"MEBoss,Alien_Boss2,1,no,45,15,3;",
			"MEBoss,Alien_Boss3,1,no,45,15,3;",
			"MEBoss,Alien_Boss4,1,no,45,15,3;",
		};
			
		_RandomPick(events, 2);
	}
	
	private void _AddForce1(int faction)
	{
		// Each entry is one complete event ending in a semicolon, so successive appends form a
		// semicolon-separated list.
		string[] events = 
		{
			"MEWaves,Alien_Tank,Alien_Guard,4,2,no,45,30,-1;",
			"MEWaves,Alien_Tank,Alien_Medic,4,3,no,45,30,-1;",
			"MEWaves,Alien_Medic,Alien_Guard,3,2,no,45,30,-1;",
			"MEWaves,Alien_Cruiser,Alien_BattleShip,6,2,no,45,30,-1;",
			"MEWaves,Alien_Carry,Alien_Guard,4,2,no,45,30,-1;",
			"MEWaves,Alien_Shootgun,Alien_Guard,4,2,no,45,30,-1;",
			"MEWaves,Alien_Fortress,Alien_Guard,6,0,no,45,30,-1;",
			
			"MEWaves,Alien_Guard_Elite,Alien_Guard,1,0,yes,30,20,-1;",
			"MEWaves,Alien_Flash_Elite,Alien_Guard,2,0,no,30,20,-1;",
			"MEWaves,Alien_Shootgun_Elite,Alien_Guard,2,0,no,30,20,-1;",
		};
		
		_RandomPick(events, faction);
	}
	
	private void _AddForce2(int faction)
	{
		string[] events = 
		{
			"MEWaves,Alien_Bomber,Alien_Guard,6,2,no,45,45,-1;",
			"MEWaves,Alien_Flash,Alien_SmallTank,4,8,no,45,45,-1;",
			"MEWaves,Alien_Frigate,Alien_SmallTank,8,8,no,45,45,-1;",
			"MEWaves,Alien_Tank,Alien_BattleShip,4,3,no,45,45,-1;",
			"MEWaves,Alien_Carry,Alien_BattleShip,4,3,no,45,45,-1;",
			"MEWaves,Alien_Flash,Alien_Frigate,6,8,no,45,45,-1;",
			"MEWaves,Alien_BattleShip,Alien_Medic,4,3,no,45,45,-1;",
			
			"MEWaves,Alien_Tank_Elite,Alien_Guard,2,0,no,30,20,-1;",
			"MEWaves,Alien_Carry_Elite,Alien_Guard,2,0,no,30,20,-1;",
			"MEWaves,Alien_Bomber_Elite,Alien_Guard,1,0,yes,60,20,-1;",
		};
		
		_RandomPick(events, faction);
	}
	
	private void _AddForceWithBoss1(int faction)
	{
		string[] events = 
		{
			"MEWaves,Alien_Tank,Alien_Guard,2,1,no,60,30,-1;",
			"MEWaves,Alien_Tank,Alien_Medic,2,2,no,60,30,-1;",
			"MEWaves,Alien_Medic,Alien_Guard,2,1,no,60,30,-1;",
			"MEWaves,Alien_Cruiser,Alien_BattleShip,4,1,no,60,30,-1;",
			"MEWaves,Alien_Carry,Alien_Guard,2,1,no,60,30,-1;",
			"MEWaves,Alien_Shootgun,Alien_Guard,2,1,no,60,30,-1;",
			"MEWaves,Alien_Fortress,Alien_Guard,4,0,no,60,30,-1;",
			
			"MEWaves,Alien_Flash_Elite,Alien_Guard,2,0,no,30,20,-1;",
			
			"MEWaves,Alien_Bomber_Elite,Alien_Guard,1,0,yes,60,20,-1;",
		};
		
		_RandomPick(events, faction);
	}
	
	private void _AddForceWithBoss2(int faction)
	{
		string[] events = 
		{
			"MEWaves,Alien_Bomber,Alien_Guard,4,1,no,60,45,-1;",
			"MEWaves,Alien_Flash,Alien_SmallTank,3,5,no,60,45,-1;",
			"MEWaves,Alien_Frigate,Alien_SmallTank,4,5,no,60,45,-1;",
			"MEWaves,Alien_Tank,Alien_BattleShip,2,2,no,60,45,-1;",
			"MEWaves,Alien_Carry,Alien_BattleShip,2,2,no,60,45,-1;",
			"MEWaves,Alien_Flash,Alien_Frigate,3,5,no,45,60,-1;",
			"MEWaves,Alien_BattleShip,Alien_Medic,2,2,no,60,45,-1;",
			
			"MEWaves,Alien_Shootgun_Elite,Alien_Guard,2,0,no,30,20,-1;",
			"MEWaves,Alien_Carry_Elite,Alien_Guard,2,0,no,30,20,-1;",
		};
		
		_RandomPick(events, faction);
	}
	
	private void _AddTower(int faction)
	{
		// One of three tower event variants is chosen.
		string[] events = 
		{
			"METower,Alien_TowerNormal,yes;",
			"METower2,Alien_TowerNormal,yes;",
			"METower3,Alien_TowerNormal,yes;",
		};

		_RandomPick(events, faction);
	}
	
	private void _AddSpecialAttacker(int faction)
	{
		string[] events = 
		{
			"MEWaves,Alien_Assassin,Alien_Tank,5,0,no,10,20,-1,no;",
			"MEWaves,Alien_Assassin,Alien_Tank,3,0,yes,20,20,-1,no;",
			"MEWaves,Alien_Rogue,Alien_Carry,12,0,no,45,40,-1;",
			"MEWaves,Alien_Ranger,Alien_Carry,18,0,no,45,40,-1;",
			
			"MEWaves,Alien_Flash_Elite,Alien_Guard,3,0,no,30,20,-1;",
			"MEWaves,Alien_Shootgun_Elite,Alien_Guard,3,0,no,30,20,-1;",
			"MEWaves,Alien_Carry_Elite,Alien_Guard,3,0,no,30,20,-1;",
		};

		_RandomPick(events, faction);
	}
	
	private void _RandomPick(string[] events, int faction)
	{
		// Uniform pick from the given array.
		var picked = events[UnityEngine.Random.Range(0, events.Length)];
		if(faction == 3)
			picked = picked.Replace("Alien", "Human");
		mission.eventList = mission.eventList + picked;
	}
}
