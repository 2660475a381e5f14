/*
 * Fills nine on-screen labels with each game mode's stored best score, using Stat's static
 * best-score getters. This happens once, when the page starts, and the labels don't update
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatModePage : MonoBehaviour {
	/// <summary>
	/// Each label must be assigned in the Inspector, or Start throws at the first missing one.
	/// </summary>
	public Text UIBestScoreClassicMode;
	public Text UIBestScoreReverseMode;
	public Text UIBestScoreFlatMode;
	public Text UIBestScoreVanishMode;
	public Text UIBestScoreSlashMode;
	public Text UIBestScoreOneChanceMode;
	public Text UIBestScoreFlipMode;
	public Text UIBestScoreSpikeMode;
	public Text UIBestScoreMultipleMode;


	// Use this for initialization
	void Start () {
		UIBestScoreClassicMode.text = Stat.GetBestScoreClassicMode ();
		UIBestScoreReverseMode.text = Stat.GetBestScoreReverseMode ();
		UIBestScoreFlatMode.text = Stat.GetBestScoreFlatMode ();
		UIBestScoreVanishMode.text = Stat.GetBestScoreVanishMode ();
		UIBestScoreSlashMode.text = Stat.GetBestScoreSlashMode ();
		UIBestScoreOneChanceMode.text = Stat.GetBestScoreOneChanceMode ();
		UIBestScoreFlipMode.text = Stat.GetBestScoreFlipMode ();
		UIBestScoreSpikeMode.text = Stat.GetBestScoreSpikeMode ();
		UIBestScoreMultipleMode.text = Stat.GetBestScoreMultipleMode ();
	}
}
