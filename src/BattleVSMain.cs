/// <summary>
/// The older (v1) battle main, kept for the older battle UI (BattleVSUI). It holds no battle of its
/// own: it reads the running VS2BattleMain, where each side's base is the middle lane's base part
/// (baseHulls[i].unitBase[1]).
/// </summary>
internal class BattleVSMain
{
    static readonly BattleVSMain _instance = new BattleVSMain();

    /// <summary>
    /// Null while no VS2 battle is running.
    /// </summary>
    public static BattleVSMain instance
    {
        get { return VS2BattleMain.instance != null ? _instance : null; }
    }

    /// <summary>
    /// [0] is the player's base, [1] the enemy's; an entry is null before the base hull is built.
    /// </summary>
    public SimpleUnitBase[] unitBase
    {
        get
        {
            BaseHull[] hulls = VS2BattleMain.instance.baseHulls;
            SimpleUnitBase[] bases = new SimpleUnitBase[2];
            for (int i = 0; i < 2; ++i)
            {
                if (hulls[i] != null)
                    bases[i] = hulls[i].unitBase[1];
            }
            return bases;
        }
    }
}
