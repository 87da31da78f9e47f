// Replacement for the Garvevik plug-in's SocialManager, reporting through Social. Sign-in is a plain
// stand-in of the platform's service: it signs in at start.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garvevik
{
    public class SocialManager : SingletonMonoBehaviour<SocialManager>
    {
        public bool isLogin;
        readonly Dictionary<string, int> steps = new Dictionary<string, int>();

        void Start()
        {
            isLogin = true;
            Debug.Log("[social] signed in");
        }

        public void ReportProgress(string id, double percentage, Action<bool> callback) { Social.ReportProgress(id, percentage, callback); }

        /// <summary>Adds steps to an incremental achievement and reports its total.</summary>
        public void ReportIncrementalProcess(string id, int deltaSteps, Action<bool> callback)
        {
            int total = deltaSteps;
            if (id != null) steps[id] = total += steps.TryGetValue(id, out int done) ? done : 0;
            Social.ReportProgress(id, total, callback);
        }
    }
}
