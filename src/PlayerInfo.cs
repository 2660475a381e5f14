/*
 * Holds the visuals, effects and sounds of one selectable character, and passes itself to
 * PurchaseManager when Select is called.
 */
using UnityEngine.UI;
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    public Image characterImage;
    public Material bodyMaterial;
    public GameObject character;
    public GameObject ballEffect;
    public GameObject destroyEffect;
    public GameObject locker;
    public AudioClip jumpSound;
    public AudioClip gameOverSound;
    public bool isBall = true;

    public void Select()
    {
        PurchaseManager.Instance.Select(this);
    }
}
