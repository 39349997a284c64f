// Stand-in for Unity Ads: no ad network is here, so no ad is ever ready.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => false;
        public static void Show() => Debug.Log("Advertisement.Show");
    }
}
