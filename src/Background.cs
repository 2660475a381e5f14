/*
 * Cross-fades the screen backdrop between two stacked UI images whenever ColorBank's shared index
 * reaches a value that has a sprite. Start maps the indices 0, 20, 40, 60 and 80 to the first five
 * sprites. Update polls ColorBank each frame and calls Change when the index has moved, and after
 * a scene load the canvas is rebound to the new main camera. Change alternates which image fades
 * out, so the two images swap roles on every change.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Background : MonoBehaviour
{
    public static Background Instance;

    public Canvas canvas;

    public Sprite[] backgrounds;
    public Image UIBackground1;
    public Image UIBackground2;

    public float changingDuration;
    public float minTimeToChange;

    private Image lastBGSelected;
    private int index;
    /// <summary>
    /// Holds only five keys, so an index between them, such as 21, leaves the current backdrop in
    /// place.
    /// </summary>
    private Dictionary<int, Sprite> scoreBasedBGs = new Dictionary<int, Sprite>();

    void Awake ()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    void Start () 
    {
        // The backgrounds array needs at least five sprites, or these lookups throw.
        scoreBasedBGs.Add (0, backgrounds[0]);
        scoreBasedBGs.Add (20, backgrounds[1]);
        scoreBasedBGs.Add (40, backgrounds[2]);
        scoreBasedBGs.Add (60, backgrounds[3]);
        scoreBasedBGs.Add (80, backgrounds[4]);
        index = ColorBank.Instance.index;
        Change ();
    }
    
    void Update () 
    {
        if(index != ColorBank.Instance.index)
        {
            index = ColorBank.Instance.index;
            Change ();
        }
    }
    void OnLevelWasLoaded ()
    {
        canvas.worldCamera = Camera.main;
        index = ColorBank.Instance.index;
        Change ();
    }
    public void Change ()
    {
        if(scoreBasedBGs.ContainsKey (ColorBank.Instance.index))
        {
            Sprite newBackground = scoreBasedBGs [ColorBank.Instance.index];

            // lastBGSelected holds the image faded out by the previous change; null means no
            // change has happened yet.
            if(lastBGSelected == null)
            {
                lastBGSelected = UIBackground1;
                ChangeBackground (UIBackground1, UIBackground2, newBackground);
            }
            else if(lastBGSelected == UIBackground1)
            {
                lastBGSelected = UIBackground2;
                ChangeBackground (UIBackground2, UIBackground1, newBackground);
            }
            else if(lastBGSelected == UIBackground2)
            {
                lastBGSelected = UIBackground1;
                ChangeBackground (UIBackground1, UIBackground2, newBackground);
            }
        }
    }

    void ChangeBackground (Image outgoing, Image incoming, Sprite bg)
    {
        incoming.sprite = bg;
        outgoing.CrossFadeAlpha (0, changingDuration, false);
        incoming.CrossFadeAlpha (1, changingDuration, false);
    }
}
