// Stand-in for the Unity Ads API: no ad network is reached; an ad is always ready, and a shown ad prints
// which network showed it.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show()
        {
            Engine.Print("ad Unity Ads");
        }
    }
}
