// Stand-in for the Leadbolt ad plug-in: the one call that src/leadboltControl.cs makes. Shows no
// ad; it counts the interstitials asked for, for the host.
public static class Leadbolt
{
    public static int InterstitialsShown { get; internal set; }
    public static void ShowInterstitial() => InterstitialsShown++;
}
