// Replacement for the Garvevik plug-in's ServerAPI: the game server's calls that the plug-in itself makes.
namespace Garvevik
{
    public class ServerAPI
    {
        /// <summary>Registers this device with the game's server.</summary>
        public static void SignUp(ServerManager.Response response, ServerManager.ResponseOnError onError)
        {
            SingletonMonoBehaviour<ServerManager>.Instance.Request(ServerManager.GetApiURL("user/sign_up"), SaveDataManager.user_id,
                ServerManager.GetCommonJsonDictionary(), response, onError);
        }
    }
}
