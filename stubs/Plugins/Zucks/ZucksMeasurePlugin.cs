// Plain stand-in for the Zucks measurement plug-in: it prints the conversion it would send.
using UnityEngine;

public class ZucksMeasurePlugin
{
    public static void setConversionWithcode(string id, string attr) { Debug.Log("[ad] conversion " + id + " " + attr); }
}
