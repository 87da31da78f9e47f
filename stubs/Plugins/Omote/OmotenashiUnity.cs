// Plain stand-in for the Java class of the ad and measurement SDK that OmotePlugin calls through the Java
// bridge (the bridge finds it by this full name): it keeps the install id it makes, the request setting
// and the ad views it shows, and prints each call. Nothing is sent and no ad is fetched.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jp.dortedor.omotenashiunity.wrapper
{
    public class OmotenashiUnity
    {
        static string installId;
        static string appViewerId;
        static bool requestEnabled = true;
        static readonly List<AdView> shown = new List<AdView>();

        /// <summary>An ad on the screen; remove() takes it away.</summary>
        public class AdView
        {
            public readonly string type;
            public readonly int height;

            public AdView(string type, int height)
            {
                this.type = type;
                this.height = height;
            }

            public void remove()
            {
                shown.Remove(this);
                Print("ad removed: " + type);
            }
        }

        static void Print(string text) { Debug.Log("[omote] " + text); }

        static void Send(string what)
        {
            Print(requestEnabled ? "send " + what : "requests off, not sent: " + what);
        }

        public static void initialize(object activity) { Print("initialize"); }

        public static void sendConversion(string id)
        {
            appViewerId = id;
            Send("conversion " + id);
        }

        public static void sendSession() { Send("session of " + appViewerId); }

        public static void sendLtv(int cvPoint) { Send("ltv " + cvPoint); }

        public static void addParameter(string key, string value) { Print("parameter " + key + "=" + value); }

        public static void sendEvent(int eventId, string action, string label, string orderId, string sku, string itemName,
            double price, int quantity, string currency)
        {
            Send("event " + eventId + " " + action + " " + label + " " + orderId + " " + sku + " " + itemName + " " + price + " " + quantity + " " + currency);
        }

        public static int getAdHeight() { return shown.Count > 0 ? shown[shown.Count - 1].height : 0; }

        public static AdView showAd(object activity, string type, string position, int showId, int sizeType)
        {
            var view = new AdView(type, 50 * (sizeType + 1));
            shown.Add(view);
            Print("ad shown: " + type + " at " + position + ", " + view.height + " px");
            return view;
        }

        public static AdView showAdAutoSize(object activity, string type, string position, int showId, int sizeType)
        {
            return showAd(activity, type, position, showId, sizeType);
        }

        public static string getInstallId()
        {
            if (installId == null) installId = Guid.NewGuid().ToString();
            return installId;
        }

        public static string getInstallIdLocal() { return installId ?? string.Empty; }

        public static void deleteInstallId()
        {
            installId = null;
            Print("install id deleted");
        }

        public static string getSdkVersion() { return "1.0"; }

        public static string getSdkEdition() { return "stand-in"; }

        public static void deleteAppViewerId()
        {
            appViewerId = null;
            Print("app viewer id deleted");
        }

        public static void setRequestEnabled(bool isEnabled) { requestEnabled = isEnabled; }

        public static bool isRequestEnabled() { return requestEnabled; }
    }
}
