/*
 * Callback that receives AdMob events as ad type, event name and parameter string.
 */
namespace admob
{
    internal interface IAdmobListener
    {
        void onAdmobEvent(string adtype, string eventName, string paramString);
    }
}
