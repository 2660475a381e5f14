using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the more-games panel with one item per house ad, built once when the panel wakes.
/// </summary>
public class MoreGamesUi : MonoBehaviour
{
    #region [Inspector Fields]
    [SerializeField]private Transform holder;
    [SerializeField]private GameObject itemPrefab;
    #endregion
    #region MonoBehaviour Event Handlers
    void Awake ()
    {
        InitItems ();
    }
    #endregion
    private void InitItems ()
    {
        // Uses the downloaded ads when they are ready, otherwise the preloaded ones, so the panel
        // is never built from an unready list.
        if(HouseAd.isReady)
        {
            for(int i = 0 ; i < HouseAd.GetTotalPerfectHouseAd() ; ++i)
                CreateItem (HouseAd.GetPerfectHouseAd(i).texture, HouseAd.GetPerfectHouseAd(i).GetPlatformBasedUrl ());
        }
        else
        {
            for(int i = 0 ; i < HouseAd.totalPerfectPreloadedHouseAd ; ++i)
                CreateItem (HouseAd.GetPreloadedPerfectHouseAd(i).texture, HouseAd.GetPreloadedPerfectHouseAd(i).GetPlatformBasedUrl ());
        }
    }
    void CreateItem (Texture2D texture, string url)
    {
        var obj = Instantiate (itemPrefab);
        // The prefab is parented after instantiation and its scale reset to one, so the layout
        // group sizes it rather than any inherited scale.
        obj.transform.SetParent (holder);
        obj.transform.localScale = Vector3.one;
        var item = obj.GetComponent <MoreGameUiItem>();
        item.SetInfo (texture, url);
    }
}
[System.Serializable]
public class Id
{
    [SerializeField]private string androidId;
    [SerializeField]private string iOSId;

    #region Setters
    public void SetAndroidId (string id)
    {
        androidId = id;
    }
    public void SetiOSId (string id)
    {
        iOSId = id;
    }
    #endregion

    #region Getters
    public string GetAndroidId ()
    {
        return androidId;
    }
    public string GetiOSId ()
    {
        return iOSId;
    }
    /// <summary>
    /// Returns the iOS id on an iOS build and the Android id on every other platform.
    /// </summary>
    public string GetPlatformBasedId ()
    {
#if UNITY_IOS
        return iOSId;
#else
        return androidId;
#endif
    }
    #endregion
}
