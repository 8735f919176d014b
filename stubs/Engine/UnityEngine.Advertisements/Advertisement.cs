// Stand-in for Unity Ads (UnityEngine.Advertisements): only imported by src/, never called; ads go through the
// game's own ad interface. Not supported here.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}
