// Stand-in for the Unity engine (not the real thing): how a video ad ended.

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
