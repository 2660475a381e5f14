// Stand-in for the house-ad service's full-screen featured ad: opens and closes, printing.
using System;

public class FeaturedAdUi
{
    public static FeaturedAdUi Instance = new FeaturedAdUi();
    public static bool isOpen;

    /// <summary>The arguments belong to the ad service; this stand-in ignores them.</summary>
    public static void Show(int index, bool preloaded, int delay)
    {
        isOpen = true;
        Console.WriteLine("[FeaturedAd] shown");
    }

    public void OnClickCloseButton()
    {
        isOpen = false;
        Console.WriteLine("[FeaturedAd] closed");
    }
}
