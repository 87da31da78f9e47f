// Plain stand-in for the Zucks ad network's banner: it prints what it would show. No ad is fetched.
using UnityEngine;

public class ZucksAdNetworkBanner : MonoBehaviour
{
    public void Show() { Debug.Log("[ad] banner shown"); }

    public void Hide() { Debug.Log("[ad] banner hidden"); }
}
