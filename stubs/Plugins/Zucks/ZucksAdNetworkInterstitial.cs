// Plain stand-in for the Zucks ad network's interstitial: it prints what it would show. No ad is fetched.
using UnityEngine;

public class ZucksAdNetworkInterstitial : MonoBehaviour
{
    public void ShowInterstitial() { Debug.Log("[ad] interstitial shown"); }

    public void HideInterstitial() { Debug.Log("[ad] interstitial hidden"); }
}
