// Plain stand-in for the Garvevik plug-in's LobiManager (video recording and sharing): it keeps the
// recording state and prints each call. Nothing is recorded or shared.
using UnityEngine;

namespace Garvevik
{
    public class LobiManager
    {
        public static bool isRec;
        public static bool MicEnable;

        public static bool IsEnabled() { return true; }

        public static bool IsRecording() { return isRec; }

        public static void StartRecording()
        {
            isRec = true;
            Debug.Log("[recording] start" + (MicEnable ? " with the mic" : string.Empty));
        }

        public static void Rec() { StartRecording(); }

        public static void StopRecording()
        {
            isRec = false;
            Debug.Log("[recording] stop");
        }

        public static void Stop() { StopRecording(); }

        public static void Pause() { Debug.Log("[recording] pause"); }

        public static void ShowView(string title, string description, int score, string category, string extra)
        {
            Debug.Log("[recording] share view: " + title + " / " + description.Replace("\n", " "));
        }

        public static void ShowWatchView() { Debug.Log("[recording] watch view"); }
    }
}
