// Stand-in for the AdColony plug-in (AdColony, ADCAdManager): no video network here. Each call is logged;
// a zone has a video once SetZoneAvailable says so, and showing it calls the added V4VC result methods at once.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
    public delegate void V4VCResultDelegate(bool success, string name, int amount);
}

public class ADCAdManager : MonoBehaviour
{
    internal static readonly HashSet<string> Available = new HashSet<string>();
    private static AdColony.V4VCResultDelegate results;

    public static void SetZoneAvailable(string zoneKey, bool available)
    {
        if (available)
        {
            Available.Add(zoneKey);
        }
        else
        {
            Available.Remove(zoneKey);
        }
    }

    public static bool IsVideoAvailableByZoneKey(string zoneKey)
    {
        Debug.Log("AdColony IsVideoAvailableByZoneKey " + zoneKey + " " + Available.Contains(zoneKey));
        return Available.Contains(zoneKey);
    }

    public static void ShowVideoAdByZoneKey(string zoneKey, bool showPrePopup, bool showPostPopup)
    {
        Debug.Log("AdColony ShowVideoAdByZoneKey " + zoneKey);
        if (Available.Contains(zoneKey))
        {
            results?.Invoke(true, zoneKey, 1);
        }
    }

    public static void AddOnV4VCResultMethod(AdColony.V4VCResultDelegate method) => results += method;

    public static void RemoveOnV4VCResultMethod(AdColony.V4VCResultDelegate method) => results -= method;
}
