/*
 * Hands out stair colors in turn from a shared index, which Background watches to pick the
 * backdrop.
 */
using UnityEngine;

public class ColorBank : MonoBehaviour 
{
	public static ColorBank Instance;

	public int index;
    private int[] indexes = new int[]{ 0, 20, 40, 60, 80 };

	public Color glowColor;

	public Color[] stairFixedColor;
	public Color stairMovementColor;

	void Awake ()
	{
		// If a second ColorBank wakes, Instance is cleared to null rather than kept as the first.
		Instance = Instance == null ? this : null;
	}

	void Start () 
	{
        // The start index is one that has a background: 0, 20, 40, 60 or 80.
        index = indexes [Random.Range (0, indexes.Length)];
		Background.Instance.Change ();
	}

	public Color GetColor ()
	{
		Color color = stairFixedColor [index];
		index++;
		if(index >= stairFixedColor.Length)
		{
			index = 0;
		}
		return color;
	}
}
