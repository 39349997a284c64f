// Stand-in for Unity Ads: no ad network is here, so no ad is ever ready unless a test's own call
// sets Ready.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool Ready;
        public static bool IsReady() => Ready;
        public static void Show() => Debug.Log("Advertisement.Show");
    }
}
