using UnityEngine;

/// <summary>
/// One house ad in the more-games panel: keeps the ad's picture and link; its button opens the link.
/// </summary>
public class MoreGameUiItem : MonoBehaviour
{
    public Texture2D texture;
    public string url;

    public void SetInfo(Texture2D texture, string url)
    {
        this.texture = texture;
        this.url = url;
    }

    /// <summary>
    /// Called by the item's button.
    /// </summary>
    public void Open()
    {
        Application.OpenURL(url);
    }
}
