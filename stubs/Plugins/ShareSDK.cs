// Stand-in for the ShareSDK Unity plug-in (cn.sharesdk.unity3d): nothing is ever shared; each share call reports Cancel with empty tables.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1, TencentWeibo = 2, QZone = 6, Renren = 7, Mail = 18, SMS = 19, Print = 20, Copy = 21,
        Wechat = 22, WechatMoments = 23, QQ = 24, WechatFavorites = 37, Any = 99
    }

    public enum MenuArrowDirection { Up = 1 }

    public enum ResponseState { Success = 1, Fail = 2, Cancel = 3 }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        public static void open(string appKey) { }
        public static void close() { }
        public static void setCallbackObjectName(string objectName) { }
        public static void setPlatformConfig(PlatformType type, Hashtable configInfo) { }

        public static void showShareMenu(ArrayList types, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler)
        {
            Cancelled(PlatformType.Any, resultHandler);
        }

        public static void showShareView(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            Cancelled(type, resultHandler);
        }

        static void Cancelled(PlatformType type, ShareResultEvent resultHandler)
        {
            // The handler runs at once, inside the share call, and always gets Cancel with no UI
            // shown; the ShareSDK plug-in first shows its share screen and reports the user's
            // result later.
            if (resultHandler != null) resultHandler(ResponseState.Cancel, type, new Hashtable(), new Hashtable(), true);
        }
    }
}
