/*
 * Static bridge from C# to an Android Java wrapper class: each bridged call goes through
 * getJavaClass, which creates the class once, initializes it with the current Unity activity and
 * caches it in SharedClass, then forwards by method name with CallStatic. The first bridged call
 * therefore pays for initialization, and later calls reuse the cached class. The two debug setters
 * only log, the LTV constants are parameter key names, and both ad methods share showAdImpl, which
 * returns an AdViewPromise wrapping the Java result.
 */
using UnityEngine;

public class OmotePlugin : MonoBehaviour
{
    //===========================================

    public const string LTV_PARAM_SKU = "LTV_PARAM_SKU";        // ltv商品のSKUコード
    public const string LTV_PARAM_PRICE = "LTV_PARAM_PRICE";    // ltv商品の価格
    public const string LTV_PARAM_QUANTITY = "LTV_PARAM_QUANTITY";    // [ ltv商品の購入数量（省略可）
    public const string LTV_PARAM_CURRENCY = "LTV_PARAM_CURRENCY";  // ltv商品の通貨ISO 4217コード（省略可）

    //===========================================

    // インスタンス (なんちゃってシングルトン)
    private static AndroidJavaClass SharedClass;

    //===========================================
    // 以下、旧API。互換性のため実装を残しているが、SDKとしての実行時に旧APIが呼ばれないようになっているため、
    // 呼び出しても効果はない。

    //-------------------------------------------
    // setDebugMode()
    //
    // UnityAndroid : o
    // UnityiOS     : o
    // Android      : o
    // iOS          : o
    public static void setDebugMode(bool isDebuggable)
    {
        // Only writes a debug-build log line; no Java call is made, so the flag never reaches the
        // Java side.
        OmoteLog.Info("setDebugMode(isDebuggable: {0}) called.", isDebuggable);
    }

    //-------------------------------------------
    // setDebugLogEnabled()
    //
    // UnityAndroid : o
    // UnityiOS     : o
    // Android      : x
    // iOS          : x
    public static void setDebugLogEnabled(bool isEnabled)
    {
        // Like setDebugMode, this only logs in debug builds and forwards nothing.
        OmoteLog.Info("setDebugLogEnabled(isEnabled: {0}) called.", isEnabled);
    }

    //-------------------------------------------
    // SendConversion()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static void SendConversion(string appViewerId)
    {
        OmoteLog.Info("SendConversion(appViewerId: {0}) called.", appViewerId);
        // SystemManagerSingleton.Awake calls this at startup when a user id is stored, so it can
        // be the call that triggers the one-time Java initialize inside getJavaClass.
        getJavaClass().CallStatic("sendConversion", appViewerId);
    }

    //-------------------------------------------
    // SendSession()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static void SendSession()
    {
        OmoteLog.Info("SendSession() called.");
        // The Java method is looked up by name with an empty argument list.
        getJavaClass().CallStatic("sendSession");
    }

    //-------------------------------------------
    // SendLtv()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static void SendLtv(int cvPoint)
    {
        OmoteLog.Info("SendLtv(cvPoint: {0}) called.", cvPoint);
        // cvPoint is passed to Java as an int.
        getJavaClass().CallStatic("sendLtv", cvPoint);
    }

    //-------------------------------------------
    // addParameter()　未使用
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static void AddParameter(string key, string value)
    {
        // Unlike its neighbors, this forwards without writing a debug log first.
        getJavaClass().CallStatic("addParameter", key, value);
    }

    //-------------------------------------------
    // SendEvent()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static void SendEvent(int eventId, string action, string label, string order_id, string sku, string item_name,
        double price, int quantity, string currency)
    {
        // The format string has nine placeholders, {0} to {8}, matching the nine arguments;
        // dropping an argument without updating the string would make string.Format throw in debug
        // builds.
        OmoteLog.Info("SendEvent(eventId:{0}, action:{1}, label:{2}, order_id:{3}, sku:{4}, item_name:{5}, price:{6}, quantity:{7}, currency:{8}) called.",
            eventId, action, label, order_id, sku, item_name, price, quantity, currency);
        // The Java method must take an int, five strings, a double, an int and a string in this
        // order, because the call is resolved by name and argument types.
        getJavaClass().CallStatic("sendEvent", eventId, action, label, order_id, sku, item_name, price, quantity, currency);
    }

    //-------------------------------------------
    // getAdHeight()
    //
    // UnityAndroid : djinn経由でSDKから取得した広告の高さを返す
    // UnityiOS     : djinn経由でSDKから取得した広告の高さを返す
    // Android      : 広告の高さを返す
    // iOS          : 0
    public static int getAdHeight()
    {
        // CallStatic<int> expects the Java method to return an int and hands it back unchanged.
        return getJavaClass().CallStatic<int>("getAdHeight");
    }

    //-------------------------------------------
    // ShowAd()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static AdViewPromise ShowAd(string type, string position, int showId, int sizeType)
    {
        return showAdImpl("showAd", type, position, showId, sizeType);
    }

    //-------------------------------------------
    // ShowAdAutoSize()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static AdViewPromise ShowAdAutoSize(string type, string position, int showId, int sizeType)
    {
        // The two public ad calls differ only in the Java method name they pass to showAdImpl.
        return showAdImpl("showAdAutoSize", type, position, showId, sizeType);
    }

    //-------------------------------------------
    private static AdViewPromise showAdImpl(string androidCallMethodName, string type, string position, int showId, int sizeType)
    {
        // Both public callers pass fixed names, so this branch is reached only by a caller passing
        // null or empty; it logs an error and returns no promise.
        if (string.IsNullOrEmpty(androidCallMethodName))
        {
            OmoteLog.Error("androidCallMethodName に指定される関数名が null または空白です。");
            return null;
        }
        // The activity is fetched fresh from UnityPlayer on each ad call rather than reusing the
        // one given to initialize.
        var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var currentActivity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
        // Arguments go in the order activity, type, position, showId, sizeType; a null Java return
        // still yields a promise object, whose remove() then does nothing.
        var promise = getJavaClass().CallStatic<AndroidJavaObject>(androidCallMethodName, currentActivity, type, position, showId, sizeType);
        return new AdViewPromise(promise);
    }

    //-------------------------------------------
    // getInstallId()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static string getInstallId()
    {
        return getJavaClass().CallStatic<string>("getInstallId");
    }

    //-------------------------------------------
    // getInstallIdLocal()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static string getInstallIdLocal()
    {
        // getInstallId and getInstallIdLocal differ only in the Java method they call; both return
        // the Java string as given.
        return getJavaClass().CallStatic<string>("getInstallIdLocal");
    }

    //-------------------------------------------
    // deleteInstallId()
    //
    // UnityAndroid : x
    // UnityiOS     : x
    // Android      : x
    // iOS          : x
    public static void deleteInstallId()
    {
        // The debug delete button calls this together with DeleteAppViewerId.
        getJavaClass().CallStatic("deleteInstallId");
    }

    //===========================================

    //-------------------------------------------
    // SDKバージョンを取得
    // djinnバージョンを取得
    public static string GetSdkVersion()
    {
        return getJavaClass().CallStatic<string>("getSdkVersion");
    }

    //-------------------------------------------
    // GetSdkEdition()
    public static string GetSdkEdition()
    {
        return getJavaClass().CallStatic<string>("getSdkEdition");
    }

    //-------------------------------------------
    // 保存しているAppViewerIdを削除
    // SDKバージョンを更新した際に古いAppViewerIdが残っていて大丈夫かどうか確認するため今後の挙動確認用に使用する。
    //
    // UnityAndroid : o
    // UnityiOS     : x
    public static void DeleteAppViewerId()
    {
        getJavaClass().CallStatic("deleteAppViewerId");
    }

    //===========================================

    //-------------------------------------------
    // getJavaClass()
    private static AndroidJavaClass getJavaClass()
    {
        // The null check makes initialize run only on the first call; SharedClass then holds the
        // class for the rest of the process.
        if (SharedClass == null)
        {
            SharedClass = new AndroidJavaClass("jp.dortedor.omotenashiunity.wrapper.OmotenashiUnity");
            var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            // initialize runs before the class is returned, so every caller of getJavaClass gets
            // an already initialized class.
            SharedClass.CallStatic("initialize", currentActivity);
        }
        return SharedClass;
    }

    //===========================================

    //-------------------------------------------
    // UnityAndroid : o
    // UnityiOS     : x
    public static void SetRequestEnabled(bool isEnabled)
    {
        getJavaClass().CallStatic("setRequestEnabled", isEnabled);
    }

    //-------------------------------------------
    // UnityAndroid : o
    // UnityiOS     : x
    public static bool IsRequestEnabled()
    {
        // Reads the flag back from Java with CallStatic<bool>; the value is not cached on the C#
        // side.
        return getJavaClass().CallStatic<bool>("isRequestEnabled");
    }
}
