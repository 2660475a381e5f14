using UnityEngine;

public class ColorBank : MonoBehaviour 
{
	public static ColorBank Instance;

	public int index;
    private int[] indexes = new int[]{ 0, 10, 20, 30, 40, 50, 60, 70, 80, 90 };

	public Color glowColor;

	public Color[] stairFixedColor;
	public Color stairMovementColor;

	void Awake ()
	{
		// A second ColorBank clears the static instance instead of keeping the first one.
		Instance = Instance == null ? this : null;
	}

	void Start () 
	{
        // The start index is a random multiple of ten from 0 to 90, but only 0, 20, 40, 60 and 80
        // have backgrounds.
        index = indexes [Random.Range (0, indexes.Length)];
		Background.Instance.Change ();
	}

	public Color GetColor ()
	{
		Color color = stairFixedColor [index];
		// Each call advances the index and wraps to zero at the end of stairFixedColor, which also
		// drives the background change.
		index++;
		if(index >= stairFixedColor.Length)
		{
			index = 0;
		}
		return color;
	}
}
