// A plain stand-in for the Unity Ads service, not the service: it shows no ad, it says so on the console.
using System;

namespace UnityEngine.Advertisements;

public static class Advertisement
{
    private static bool _initialized;

    /// <summary>
    /// Both arguments are ignored.
    /// </summary>
    public static void Initialize(string gameId, bool testMode) => _initialized = true;

    //Ready once initialised
    public static bool isReady() => _initialized;

    public static void Show() => Console.WriteLine("[Ad] an ad was shown");
}
