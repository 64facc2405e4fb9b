/*
 * Supplies the ads client, always as a new Android implementation.
 */
namespace AppodealAds.Unity
{
    class AppodealAdsClientFactory
    {
        internal static Common.IAppodealAdsClient GetAppodealAdsClient()
        {
            
            return new Android.AndroidAppodealClient();
        }
    }
}
