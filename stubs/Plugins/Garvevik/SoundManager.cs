// Replacement for the Garvevik plug-in's SoundManager: the mute setting applied to AudioListener.volume.
using UnityEngine;

namespace Garvevik
{
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        public static bool IsMute;

        void Awake() { instance = this; }

        public void SetVolumeMute()
        {
            AudioListener.volume = IsMute ? 0f : 1f;
            Debug.Log("[sound] " + (IsMute ? "muted" : "unmuted"));
        }
    }
}
