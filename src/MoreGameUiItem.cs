using UnityEngine;

/// <summary>
/// One house ad in the more-games panel: keeps the ad's picture and its link.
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
}
