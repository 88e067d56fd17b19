// Stand-in for the AppLovin ad SDK: shows no ad; it counts what it was asked to do, for the host.
public static class AppLovin
{
    public static bool Initialized { get; private set; }
    public static int InterstitialsShown { get; private set; }
    static bool interstitialReady;

    public static void InitializeSdk() => Initialized = true;

    // Marks one interstitial ready once the SDK is initialised.
    public static void PreloadInterstitial() => interstitialReady = Initialized;

    public static bool HasPreloadedInterstitial() => interstitialReady;

    public static void ShowInterstitial()
    {
        interstitialReady = false;
        InterstitialsShown++;
    }

    internal static void Reset()
    {
        Initialized = interstitialReady = false;
        InterstitialsShown = 0;
    }
}
