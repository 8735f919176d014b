/*
 * Holds the game-wide constants, the current game state and the startup run at each scene. Init
 * records the scene's GameState, stops all tweens, and loads definitions and saved data only until
 * one load succeeds. It then reinitialises the scene managers and UI sounds on every call and
 * copies factions and quality colors into static fields. The state properties and camera helpers
 * read those values and the main camera afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class FactionTmp
{
    /// <summary>
    /// Ids are friends only when equal, so each faction is friendly only with itself.
    /// </summary>
    public static bool IsFriend(int playerId1, int playerId2)
    {
        return playerId1 == playerId2;
    }

    public static bool IsFriend(Unit u1, Unit u2)
    {
        return IsFriend(u1.faction, u2.faction);
    }
}

public class Common
{
    static Common inst = null;
    /// <summary>
    /// Creates the shared instance lazily on first call.
    /// </summary>
    public static Common Instance()
    {
        if(inst == null)
        {
            inst = new Common();
        }

        return inst;
    }

    public const int maxLevelCount = 20;
    public const int playerFaction = 1;
    public const ulong playerMotherPlanetId = 1UL;
    public const float battleFieldSize = 4000f;
    public const float mapSectorSize = 500f;
    public const int mapSizeXBySector = 50;
    public const int mapSizeYBySector = 40;
    public const int Story = 4;
    public const int Shop = 5;

    public static GameState gameState { get; private set; }

    public static bool pause
    {
        get { return CibaGlobal.pause; }
        set { CibaGlobal.pause = value; }
    }

    public static bool isInBattle { get { return gameState == GameState.BattleVS; } }
    /// <summary>
    /// Endless mode counts as being on the world map.
    /// </summary>
    public static bool isInWorldMap { get { return gameState == GameState.WorldMap || gameState == GameState.Endless; } }
    public static bool isMainMenu { get { return gameState == GameState.MainMenu; } }

    public static float deltaTime { get { return Time.deltaTime; } }
    public static void Init(GameState gs)
    {
        CibaLocalization.sceneName = SceneManager.GetActiveScene().name;
        gameState = gs;
        
        // Kills every running tween without completing it, so tweens from the previous scene stop.
        DOTween.KillAll(false);

        try
        {
            // Loaded is set only after every step succeeds, so an exception leaves it false and
            // the whole sequence reruns from its first step on the next Init.
            if (!Loaded)
            {
                VSConfig.Init();
                VSOption.Load();
                VSUnitConfigDefine.Init();
                VSMissionDefine.Init();
                PartDefine.Init();
                PartDesignDefine.Init();
                CustomUnitTemplateDefine.Init();
                SimpleUnitDefine.Init();
                SkillDefine.Init();
                StyleDefine.Init();
                InfoModel.Init();
                InfoBullet.Init();
                DefineModelStyle.Init();
                CibaLocalization.Init(new string[] { "Story", "Shop" });
                CibaFontLocalizeMgr.Init();
                VSTechDefine.Init();
                VSDialog.Init();
                VSDriverDefine.Init();
                VSSetting.Load();
                VSGameSetting.Load();
                VSDataVersion.Transfer();
                VSWorldData.Load();
                GlobalBattle.Init();
                PlayerData.LoadPlayer();
                PlayerData.player[0].CalcGlobal();


                Loaded = true;
            }

        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.Source);
            Debug.LogError(ex.StackTrace);
        }
        // Unlike the block above, these run on every Init, even when loading threw.
        LayerManager.Init();
        BulletManager.Init();
        EffectManager.Init();
        UnitManager.Init();
        CibaGameObjectPool.Init(null);
        VSAudioPlayer.Init();
        CibaUISoundPlayer.Init(typeof(VSAudio), "Other/CibaUISoundPlayer")
            .SetUISound(ButtonSignalType.Click, VSAudio.UIButtonClick)
            .SetUISound(ButtonSignalType.Select, VSAudio.UIButtonClick)
            .SetUISound(ButtonSignalType.Deselect, VSAudio.UIButtonClick)
            .SetUISound(ButtonSignalType.Highlight, VSAudio.UIButtonClick)
            .SetUISound(ButtonSignalType.Error, VSAudio.UIError);

        pause = false;

        factions = VSWorldData.factions;

        qualityColors = PartQuality.color;



    }
    /// <summary>
    /// Screen.height is an int, so each case uses integer division: at 1080 pixels scale 0 gives
    /// 540, 1 gives 270, 2 gives 135, and any other value gives 1080.
    /// </summary>
    public static void SetCameraScale(int scale = 0)
    {
        if (scale == 0)
        {
            Camera.main.orthographicSize = Screen.height / 2;
        }
        else if (scale == 1)
        {
            Camera.main.orthographicSize = Screen.height / 4;
        }
        else if (scale == 2)
        {
            Camera.main.orthographicSize = Screen.height / 8;
        }
        else
        {
            Camera.main.orthographicSize = Screen.height;
        }
    }


    static bool Loaded = false;
    public static Color[] qualityColors;
    public static Dictionary<int, FactionData> factions;

    /// <summary>
    /// Orthographic size is half the view height, so this is the center-to-corner distance plus
    /// 10%: size 540 on 1920x1080 gives width 960, diagonal about 1101.5, result about 1211.6.
    /// </summary>
    public static float GetOuterSizeOfScreen()
    {
        float height = Camera.main.orthographicSize;
        float width = height * (Screen.width * 1.0f / Screen.height);

        float dia = Mathf.Sqrt(width * width + height * height);

        return dia * 1.1f;
    }

    public static string GetDataPath()
    {
        return Application.persistentDataPath;
    }

    public static string GetSavePath()
    {
        return GetDataPath();
    }
}
