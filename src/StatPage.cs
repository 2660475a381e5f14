/*
 * Fills the statistics page once, when the component starts. Each of nine game modes has five text
 * fields: best score, games played, total score, average and time spent. Each field is set
 * directly to the string returned by the matching static Stat getter. Nothing refreshes later, so
 * the figures stay as they were when the page first started.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatPage : MonoBehaviour
{
    public Image[] statBarBG;
    public Sprite[] gameModeSprites;

    /// <summary>
    /// These mode-independent fields are not written by Start; only the per-mode sets below are
    /// filled.
    /// </summary>
    public Text UIBestScore;
    public Text UIGamePlayed;
    public Text UITotalScore;
    public Text UIAvg;
    public Text UITimeSpent;

    /// <summary>
    /// Every mode block repeats the same five fields in the same order as its Stat getters in
    /// Start, so a new mode needs five fields and five calls.
    /// </summary>
    public Text UIBestScoreClassicMode;
    public Text UIGamePlayedClassicMode;
    public Text UITotalScoreClassicMode;
    public Text UIAvgClassicMode;
    public Text UITimeSpentClassicMode;

    public Text UIBestScoreReverseMode;
    public Text UIGamePlayedReverseMode;
    public Text UITotalScoreReverseMode;
    public Text UIAvgReverseMode;
    public Text UITimeSpentReverseMode;

    public Text UIBestScoreFlatMode;
    public Text UIGamePlayedFlatMode;
    public Text UITotalScoreFlatMode;
    public Text UIAvgFlatMode;
    public Text UITimeSpentFlatMode;

    public Text UIBestScoreVanishMode;
    public Text UIGamePlayedVanishMode;
    public Text UITotalScoreVanishMode;
    public Text UIAvgVanishMode;
    public Text UITimeSpentVanishMode;

    public Text UIBestScoreSlashMode;
    public Text UIGamePlayedSlashMode;
    public Text UITotalScoreSlashMode;
    public Text UIAvgSlashMode;
    public Text UITimeSpentSlashMode;

    public Text UIBestScoreOneChanceMode;
    public Text UIGamePlayedOneChanceMode;
    public Text UITotalScoreOneChanceMode;
    public Text UIAvgOneChanceMode;
    public Text UITimeSpentOneChanceMode;

    public Text UIBestScoreFlipMode;
    public Text UIGamePlayedFlipMode;
    public Text UITotalScoreFlipMode;
    public Text UIAvgFlipMode;
    public Text UITimeSpentFlipMode;

    public Text UIBestScoreSpikeMode;
    public Text UIGamePlayedSpikeMode;
    public Text UITotalScoreSpikeMode;
    public Text UIAvgSpikeMode;
    public Text UITimeSpentSpikeMode;

    public Text UIBestScoreMultipleMode;
    public Text UIGamePlayedMultipleMode;
    public Text UITotalScoreMultipleMode;
    public Text UIAvgMultipleMode;
    public Text UITimeSpentMultipleMode;

    /// <summary>
    /// Start runs once per component, so the 45 assignments reflect Stat only at that moment. An
    /// unassigned field throws here and leaves every later group unfilled, so all 45 must be linked
    /// in the inspector.
    /// </summary>
    private void Start()
    {
        // The classic group runs first, so a missing reference here blanks all other modes.
        UIBestScoreClassicMode.text = Stat.GetBestScoreClassicMode();
        UIGamePlayedClassicMode.text = Stat.GetTotalGamePlayedClassicMode();
        UITotalScoreClassicMode.text = Stat.GetTotalScoreClassicMode();
        UIAvgClassicMode.text = Stat.GetAvgClassicMode();
        UITimeSpentClassicMode.text = Stat.GetTimeSpentClassicMode();

        UIBestScoreReverseMode.text = Stat.GetBestScoreReverseMode();
        UIGamePlayedReverseMode.text = Stat.GetTotalGamePlayedReverseMode();
        UITotalScoreReverseMode.text = Stat.GetTotalScoreReverseMode();
        UIAvgReverseMode.text = Stat.GetAvgReverseMode();
        UITimeSpentReverseMode.text = Stat.GetTimeSpentReverseMode();

        UIBestScoreFlatMode.text = Stat.GetBestScoreFlatMode();
        UIGamePlayedFlatMode.text = Stat.GetTotalGamePlayedFlatMode();
        UITotalScoreFlatMode.text = Stat.GetTotalScoreFlatMode();
        UIAvgFlatMode.text = Stat.GetAvgFlatMode();
        UITimeSpentFlatMode.text = Stat.GetTimeSpentFlatMode();

        UIBestScoreVanishMode.text = Stat.GetBestScoreVanishMode();
        UIGamePlayedVanishMode.text = Stat.GetTotalGamePlayedVanishMode();
        UITotalScoreVanishMode.text = Stat.GetTotalScoreVanishMode();
        UIAvgVanishMode.text = Stat.GetAvgVanishMode();
        UITimeSpentVanishMode.text = Stat.GetTimeSpentVanishMode();

        UIBestScoreSlashMode.text = Stat.GetBestScoreSlashMode();
        UIGamePlayedSlashMode.text = Stat.GetTotalGamePlayedSlashMode();
        UITotalScoreSlashMode.text = Stat.GetTotalScoreSlashMode();
        UIAvgSlashMode.text = Stat.GetAvgSlashMode();
        UITimeSpentSlashMode.text = Stat.GetTimeSpentSlashMode();

        UIBestScoreOneChanceMode.text = Stat.GetBestScoreOneChanceMode();
        UIGamePlayedOneChanceMode.text = Stat.GetTotalGamePlayedOneChanceMode();
        UITotalScoreOneChanceMode.text = Stat.GetTotalScoreOneChanceMode();
        UIAvgOneChanceMode.text = Stat.GetAvgOneChanceMode();
        UITimeSpentOneChanceMode.text = Stat.GetTimeSpentOneChanceMode();

        UIBestScoreFlipMode.text = Stat.GetBestScoreFlipMode();
        UIGamePlayedFlipMode.text = Stat.GetTotalGamePlayedFlipMode();
        UITotalScoreFlipMode.text = Stat.GetTotalScoreFlipMode();
        UIAvgFlipMode.text = Stat.GetAvgFlipMode();
        UITimeSpentFlipMode.text = Stat.GetTimeSpentFlipMode();

        UIBestScoreSpikeMode.text = Stat.GetBestScoreSpikeMode();
        UIGamePlayedSpikeMode.text = Stat.GetTotalGamePlayedSpikeMode();
        UITotalScoreSpikeMode.text = Stat.GetTotalScoreSpikeMode();
        UIAvgSpikeMode.text = Stat.GetAvgSpikeMode();
        UITimeSpentSpikeMode.text = Stat.GetTimeSpentSpikeMode();

        // The multiple-mode group runs last and is filled only if all earlier assignments
        // succeeded.
        UIBestScoreMultipleMode.text = Stat.GetBestScoreMultipleMode();
        UIGamePlayedMultipleMode.text = Stat.GetTotalGamePlayedMultipleMode();
        UITotalScoreMultipleMode.text = Stat.GetTotalScoreMultipleMode();
        UIAvgMultipleMode.text = Stat.GetAvgMultipleMode();
        UITimeSpentMultipleMode.text = Stat.GetTimeSpentMultipleMode();
    }

    /// <summary>
    /// Empty, so nothing recomputes per frame; updated stats appear only after Start runs again on
    /// a new instance.
    /// </summary>
    private void Update()
    {

    }
}
