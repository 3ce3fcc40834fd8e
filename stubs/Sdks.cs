// Stand-ins for two outside SDKs: the Umeng analytics SDK (does nothing) and the AndroidStatusBar
// helper (a device setting: it only keeps the two values).
namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId)
        {
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }
    }
}

public static class AndroidStatusBar
{
    public enum States
    {
        Unknown,
        Visible,
        VisibleOverContent,
        TranslucentOverContent,
        Hidden
    }

    public static States statusBarState { get; set; }

    public static bool dimmed { get; set; }
}
