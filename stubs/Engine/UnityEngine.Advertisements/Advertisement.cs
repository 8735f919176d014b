// Stand-in for Unity Ads (UnityEngine.Advertisements): only imported by src/, never called; ads go through the
// game's own ad interface. Not supported here.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static bool isSupported { get { return false; } }
        public static bool isInitialized { get { return false; } }
    }
}
