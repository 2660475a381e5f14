// Stand-in for the house-ad (cross-promotion) service: its server cannot be reached here, so it
// is never ready and only a small preloaded list with blank pictures is offered.
using System;
using UnityEngine;

public class HouseAd
{
    public static bool isReady;

    private static HouseAd[] perfect = new HouseAd[0];
    private static HouseAd[] preloaded =
    {
        new HouseAd("https://example.com/more-games/1"),
        new HouseAd("https://example.com/more-games/2"),
        new HouseAd("https://example.com/more-games/3"),
    };

    public Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
    private string url;

    private HouseAd(string url)
    {
        this.url = url;
    }

    static HouseAd()
    {
        Console.WriteLine("[HouseAd] server not reachable, " + preloaded.Length + " preloaded ads");
    }

    public string GetPlatformBasedUrl() { return url; }

    public static int GetTotalPerfectHouseAd() { return perfect.Length; }

    public static HouseAd GetPerfectHouseAd(int i) { return perfect[i]; }

    public static int totalPerfectPreloadedHouseAd { get { return preloaded.Length; } }

    public static HouseAd GetPreloadedPerfectHouseAd(int i) { return preloaded[i]; }
}
