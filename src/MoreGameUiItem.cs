using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One house ad in the more-games panel: shows the ad's picture; its button opens the ad's link.
/// </summary>
public class MoreGameUiItem : MonoBehaviour
{
    private string url;

    public void SetInfo(Texture2D texture, string url)
    {
        GetComponent<RawImage>().texture = texture;
        this.url = url;
    }

    /// <summary>
    /// Called by the item's button.
    /// </summary>
    public void OpenUrl()
    {
        Application.OpenURL(url);
    }
}
