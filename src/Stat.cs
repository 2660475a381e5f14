/*
 * Keeps per-mode play statistics for nine game modes in PlayerPrefs and turns them into display
 * strings. While a run is in progress, the component instance ticks a seconds counter for the mode
 * named in GameModeManager.GAME_MODE. The static SetGamePlayCounts and SetScore add one game, and
 * the run's ScoreManager.score, to that mode's counters. The static getters only read: they return
 * counts, totals, integer averages, best scores and formatted play time, each falling back to 0
 * when a key has never been written. Nothing is cached, so every getter reflects the stored values
 * at the moment it is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Stat : MonoBehaviour
{
	/// <summary>
	/// Keys come in threes per mode: total score, games played and seconds played. Classic mode
	/// keys carry no suffix, and each other mode appends its own suffix. Renaming any of these
	/// strings orphans the values already saved under the old key.
	/// </summary>
	private const string TOTAL_SCORE_CLASSIC_MODE = "stat_TotalScore";
	private const string GAME_PLAYED_CLASSIC_MODE = "stat_GamePlayed";
	private const string TIME_SPENT_CLASSIC_MODE = "stat_TimeSpent";

	private const string TOTAL_SCORE_REVERSE_MODE = "stat_TotalScore_reverse";
	private const string GAME_PLAYED_REVERSE_MODE = "stat_GamePlayed_reverse";
	private const string TIME_SPENT_REVERSE_MODE = "stat_TimeSpent_reverse";

	private const string TOTAL_SCORE_FLAT_MODE = "stat_TotalScore_flat";
	private const string GAME_PLAYED_FLAT_MODE = "stat_GamePlayed_flat";
	private const string TIME_SPENT_FLAT_MODE = "stat_TimeSpent_flat";

	private const string TOTAL_SCORE_VANISH_MODE = "stat_TotalScore_vanish";
	private const string GAME_PLAYED_VANISH_MODE = "stat_GamePlayed_vanish";
	private const string TIME_SPENT_VANISH_MODE = "stat_TimeSpent_vanish";

	private const string TOTAL_SCORE_SLASH_MODE = "stat_TotalScore_slash";
	private const string GAME_PLAYED_SLASH_MODE = "stat_GamePlayed_slash";
	private const string TIME_SPENT_SLASH_MODE = "stat_TimeSpent_slash";

	private const string TOTAL_SCORE_ONE_CHANCE_MODE = "stat_TotalScore_one_chance";
	private const string GAME_PLAYED_ONE_CHANCE_MODE = "stat_GamePlayed_one_chance";
	private const string TIME_SPENT_ONE_CHANCE_MODE = "stat_TimeSpent_one_chance";

	private const string TOTAL_SCORE_FLIP_MODE = "stat_TotalScore_flip";
	private const string GAME_PLAYED_FLIP_MODE = "stat_GamePlayed_flip";
	private const string TIME_SPENT_FLIP_MODE = "stat_TimeSpent_flip";

	private const string TOTAL_SCORE_SPIKE_MODE = "stat_TotalScore_spike";
	private const string GAME_PLAYED_SPIKE_MODE = "stat_GamePlayed_spike";
	private const string TIME_SPENT_SPIKE_MODE = "stat_TimeSpent_spike";

	private const string TOTAL_SCORE_MULTIPLE_MODE = "stat_TotalScore_multiple";
	private const string GAME_PLAYED_MULTIPLE_MODE = "stat_GamePlayed_multiple";
	private const string TIME_SPENT_MULTIPLE_MODE = "stat_TimeSpent_multiple";

	/// <summary>
	/// Set by the first Stat to wake. The static methods don't use it, but CountSeconds and
	/// StopCountingSeconds must be called through an instance, and this field is one way to reach
	/// it.
	/// </summary>
	public static Stat Instance;

	void Awake()
	{
		// A second Stat in the scene leaves the existing reference in place rather than replacing
		// it; nothing here destroys the extra component.
		if (Stat.Instance == null)
		{
			Stat.Instance = this;
		}
	}

	/// <summary>
	/// Adds one to the games-played counter of the current mode. PlayerPrefs.GetInt returns 0 for a
	/// missing key, so the first game stores 1. The nine checks are independent ifs, but GAME_MODE
	/// can equal only one of these strings, so at most one counter changes. An unrecognised mode
	/// string changes none.
	/// </summary>
	public static void SetGamePlayCounts ()
	{
		int sum;

		if (GameModeManager.GAME_MODE == "classic")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_CLASSIC_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_CLASSIC_MODE, sum);
		}

		if (GameModeManager.GAME_MODE == "reverse")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_REVERSE_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_REVERSE_MODE, sum);
		}

		if (GameModeManager.GAME_MODE == "flat")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_FLAT_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_FLAT_MODE, sum);
		}

		if (GameModeManager.GAME_MODE == "vanish")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_VANISH_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_VANISH_MODE, sum);
		}

		if (GameModeManager.GAME_MODE == "slash")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_SLASH_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_SLASH_MODE, sum);
		}

		if (GameModeManager.GAME_MODE == "one_chance")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_ONE_CHANCE_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_ONE_CHANCE_MODE, sum);
		}

		if (GameModeManager.GAME_MODE == "flip")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_FLIP_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_FLIP_MODE, sum);
		}

		if (GameModeManager.GAME_MODE == "spike")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_SPIKE_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_SPIKE_MODE, sum);
		}

		if (GameModeManager.GAME_MODE == "multiple")
		{
			sum = PlayerPrefs.GetInt (GAME_PLAYED_MULTIPLE_MODE);
			sum++;
			PlayerPrefs.SetInt (GAME_PLAYED_MULTIPLE_MODE, sum);
		}
	}

	/// <summary>
	/// Adds the current ScoreManager.score to the mode's running total: a stored 40 plus a score of
	/// 7 saves 47. It reads the score at call time, so it must run after the run's final score is
	/// set. It must also run only once per run, or the same score is added again.
	/// </summary>
	public static void SetScore ()
	{
		int total;

		if (GameModeManager.GAME_MODE == "classic") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_CLASSIC_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_CLASSIC_MODE, total + ScoreManager.score);
		}

		if (GameModeManager.GAME_MODE == "reverse") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_REVERSE_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_REVERSE_MODE, total + ScoreManager.score);
		}

		if (GameModeManager.GAME_MODE == "flat") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_FLAT_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_FLAT_MODE, total + ScoreManager.score);
		}

		if (GameModeManager.GAME_MODE == "vanish") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_VANISH_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_VANISH_MODE, total + ScoreManager.score);
		}

		if (GameModeManager.GAME_MODE == "slash") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_SLASH_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_SLASH_MODE, total + ScoreManager.score);
		}

		if (GameModeManager.GAME_MODE == "one_chance") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_ONE_CHANCE_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_ONE_CHANCE_MODE, total + ScoreManager.score);
		}

		if (GameModeManager.GAME_MODE == "flip") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_FLIP_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_FLIP_MODE, total + ScoreManager.score);
		}

		if (GameModeManager.GAME_MODE == "spike") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_SPIKE_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_SPIKE_MODE, total + ScoreManager.score);
		}

		if (GameModeManager.GAME_MODE == "multiple") 
		{
			total = PlayerPrefs.GetInt (TOTAL_SCORE_MULTIPLE_MODE);
			PlayerPrefs.SetInt (TOTAL_SCORE_MULTIPLE_MODE, total + ScoreManager.score);
		}
	}

	/// <summary>
	/// Self-repeating one-second timer: each call adds one to the current mode's seconds counter
	/// and schedules itself again one second later with Invoke. The first second is credited
	/// immediately on the call. If GAME_MODE matches none of the nine names, nothing is stored and
	/// no call is scheduled, so the chain ends. Each extra call while a chain is running starts
	/// another chain, and the counter then grows by two per second.
	/// </summary>
	public void CountSeconds ()
	{
		int sum;

		if (GameModeManager.GAME_MODE == "classic")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_CLASSIC_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_CLASSIC_MODE, sum);

			// Invoke finds the method by its name string, so renaming CountSeconds stops the
			// repetition without any compile error.
			Invoke ("CountSeconds", 1);
		}

		if (GameModeManager.GAME_MODE == "reverse")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_REVERSE_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_REVERSE_MODE, sum);

			Invoke ("CountSeconds", 1);
		}

		if (GameModeManager.GAME_MODE == "flat")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_FLAT_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_FLAT_MODE, sum);

			Invoke ("CountSeconds", 1);
		}

		if (GameModeManager.GAME_MODE == "vanish")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_VANISH_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_VANISH_MODE, sum);

			Invoke ("CountSeconds", 1);
		}

		if (GameModeManager.GAME_MODE == "slash")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_SLASH_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_SLASH_MODE, sum);

			Invoke ("CountSeconds", 1);
		}

		if (GameModeManager.GAME_MODE == "one_chance")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_ONE_CHANCE_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_ONE_CHANCE_MODE, sum);

			Invoke ("CountSeconds", 1);
		}

		if (GameModeManager.GAME_MODE == "flip")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_FLIP_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_FLIP_MODE, sum);

			Invoke ("CountSeconds", 1);
		}

		if (GameModeManager.GAME_MODE == "spike")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_SPIKE_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_SPIKE_MODE, sum);

			Invoke ("CountSeconds", 1);
		}

		if (GameModeManager.GAME_MODE == "multiple")
		{
			sum = PlayerPrefs.GetInt (TIME_SPENT_MULTIPLE_MODE);
			sum++;
			PlayerPrefs.SetInt (TIME_SPENT_MULTIPLE_MODE, sum);

			Invoke ("CountSeconds", 1);
		}
	}

	/// <summary>
	/// CancelInvoke with no arguments clears every pending Invoke on this component, which ends the
	/// CountSeconds chain. It leaves pending calls on other Stat instances untouched.
	/// </summary>
	public void StopCountingSeconds ()
	{
		CancelInvoke ();
	}

	/// <summary>
	/// Best scores are read from separate high-score keys that this class never writes. An unset
	/// key yields 0, returned as "0".
	/// </summary>
	public static string GetBestScoreClassicMode ()
	{
		return PlayerPrefs.GetInt ("key_hs").ToString ();
	}

	public static string GetBestScoreReverseMode ()
	{
		return PlayerPrefs.GetInt ("key_hs_reverse").ToString ();
	}

	public static string GetBestScoreFlatMode ()
	{
		return PlayerPrefs.GetInt ("key_hs_flat").ToString ();
	}

	public static string GetBestScoreVanishMode ()
	{
		return PlayerPrefs.GetInt ("key_hs_vanish").ToString ();
	}

	public static string GetBestScoreSlashMode ()
	{
		return PlayerPrefs.GetInt ("key_hs_slash").ToString ();
	}

	public static string GetBestScoreOneChanceMode ()
	{
		return PlayerPrefs.GetInt ("key_hs_one-chance").ToString ();
	}

	public static string GetBestScoreFlipMode ()
	{
		return PlayerPrefs.GetInt ("key_hs_flip").ToString ();
	}

	public static string GetBestScoreSpikeMode ()
	{
		return PlayerPrefs.GetInt ("key_hs_spike").ToString ();
	}

	public static string GetBestScoreMultipleMode ()
	{
		return PlayerPrefs.GetInt ("key_hs_multiple").ToString ();
	}

	/// <summary>
	/// Each total-score getter returns the raw stored sum as text, or "0" before any score is
	/// added.
	/// </summary>
	public static string GetTotalScoreClassicMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_CLASSIC_MODE).ToString ();
	}

	public static string GetTotalScoreReverseMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_REVERSE_MODE).ToString ();
	}

	public static string GetTotalScoreFlatMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_FLAT_MODE).ToString ();
	}

	public static string GetTotalScoreVanishMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_VANISH_MODE).ToString ();
	}

	public static string GetTotalScoreSlashMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_SLASH_MODE).ToString ();
	}

	public static string GetTotalScoreOneChanceMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_ONE_CHANCE_MODE).ToString ();
	}

	public static string GetTotalScoreFlipMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_FLIP_MODE).ToString ();
	}

	public static string GetTotalScoreSpikeMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_SPIKE_MODE).ToString ();
	}

	public static string GetTotalScoreMultipleMode ()
	{
		return PlayerPrefs.GetInt (TOTAL_SCORE_MULTIPLE_MODE).ToString ();
	}

	/// <summary>
	/// Seconds are stored as a whole-number count, so these TimeSpans never carry fractions: 3725
	/// stored becomes 1 hour, 2 minutes, 5 seconds.
	/// </summary>
	public static TimeSpan GetTotalTimeClassicMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_CLASSIC_MODE));
	}

	public static TimeSpan GetTotalTimeReverseMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_REVERSE_MODE));
	}

	public static TimeSpan GetTotalTimeFlatMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_FLAT_MODE));
	}

	public static TimeSpan GetTotalTimeVanishMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_VANISH_MODE));
	}

	public static TimeSpan GetTotalTimeSlashMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_SLASH_MODE));
	}

	public static TimeSpan GetTotalTimeOneChanceMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_ONE_CHANCE_MODE));
	}

	public static TimeSpan GetTotalTimeFlipMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_FLIP_MODE));
	}

	public static TimeSpan GetTotalTimeSpikeMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_SPIKE_MODE));
	}

	public static TimeSpan GetTotalTimeMultipleMode ()
	{
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT_MULTIPLE_MODE));
	}

	/// <summary>
	/// Games-played counts as text, "0" for a mode never played.
	/// </summary>
	public static string GetTotalGamePlayedClassicMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_CLASSIC_MODE).ToString ();
	}

	public static string GetTotalGamePlayedReverseMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_REVERSE_MODE).ToString ();
	}

	public static string GetTotalGamePlayedFlatMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_FLAT_MODE).ToString ();
	}

	public static string GetTotalGamePlayedVanishMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_VANISH_MODE).ToString ();
	}

	public static string GetTotalGamePlayedSlashMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_SLASH_MODE).ToString ();
	}

	public static string GetTotalGamePlayedOneChanceMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_ONE_CHANCE_MODE).ToString ();
	}

	public static string GetTotalGamePlayedFlipMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_FLIP_MODE).ToString ();
	}

	public static string GetTotalGamePlayedSpikeMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_SPIKE_MODE).ToString ();
	}

	public static string GetTotalGamePlayedMultipleMode ()
	{
		return PlayerPrefs.GetInt (GAME_PLAYED_MULTIPLE_MODE).ToString ();
	}

	/// <summary>
	/// Average score per game by integer division, which truncates: a total of 25 over 2 games
	/// gives "12". With no games the divisor is 0, so the division throws DivideByZeroException,
	/// and the catch returns the string "0".
	/// </summary>
	public static string GetAvgClassicMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_CLASSIC_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_CLASSIC_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	/// <summary>
	/// Same integer average and zero-games fallback as the classic version, using the reverse keys;
	/// the following Avg methods follow the same pattern for their own mode.
	/// </summary>
	public static string GetAvgReverseMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_REVERSE_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_REVERSE_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	public static string GetAvgFlatMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_FLAT_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_FLAT_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	public static string GetAvgVanishMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_VANISH_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_VANISH_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	public static string GetAvgSlashMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_SLASH_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_SLASH_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	public static string GetAvgOneChanceMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_ONE_CHANCE_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_ONE_CHANCE_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	public static string GetAvgFlipMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_FLIP_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_FLIP_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	public static string GetAvgSpikeMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_SPIKE_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_SPIKE_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	public static string GetAvgMultipleMode ()
	{
		try
		{
			int avg = PlayerPrefs.GetInt (TOTAL_SCORE_MULTIPLE_MODE) / PlayerPrefs.GetInt (GAME_PLAYED_MULTIPLE_MODE);
			return avg.ToString ();
		}
		catch (DivideByZeroException)
		{
			return 0 + string.Empty;
		}
	}

	/// <summary>
	/// Formats the mode's play time at the coarsest scale that fits. At one hour or more it prints
	/// whole total hours, so days fold into the hour figure: 90061 seconds gives "25h 1m 1s". Under
	/// an hour, with at least one minute, it prints minutes and seconds, e.g. 125 gives "2m 5s".
	/// Below a minute it prints only seconds, e.g. 59 gives "59s". Each part re-reads PlayerPrefs
	/// through GetTotalTimeClassicMode.
	/// </summary>
	public static string GetTimeSpentClassicMode ()
	{
		if (GetTotalTimeClassicMode().TotalHours >= 1) {
			return (int)GetTotalTimeClassicMode().TotalHours + "h " + GetTotalTimeClassicMode().Minutes + "m " + GetTotalTimeClassicMode().Seconds + "s";
		}

		if (GetTotalTimeClassicMode().Minutes >= 1) {
			// This check is reached only when TotalHours is below 1, so Hours is already 0 and the
			// condition holds whenever the minutes test does.
			if (GetTotalTimeClassicMode().Hours < 1)
				return GetTotalTimeClassicMode().Minutes + "m " + GetTotalTimeClassicMode().Seconds + "s";
		}

		return GetTotalTimeClassicMode().Seconds + "s";
	}

	/// <summary>
	/// The remaining TimeSpent methods repeat the classic formatting rules against their own mode's
	/// seconds key.
	/// </summary>
	public static string GetTimeSpentReverseMode ()
	{
		if (GetTotalTimeReverseMode().TotalHours >= 1) {
			return (int)GetTotalTimeReverseMode().TotalHours + "h " + GetTotalTimeReverseMode().Minutes + "m " + GetTotalTimeReverseMode().Seconds + "s";
		}

		if (GetTotalTimeReverseMode().Minutes >= 1) {
			if (GetTotalTimeReverseMode().Hours < 1)
				return GetTotalTimeReverseMode().Minutes + "m " + GetTotalTimeReverseMode().Seconds + "s";
		}

		return GetTotalTimeReverseMode().Seconds + "s";
	}

	public static string GetTimeSpentFlatMode ()
	{
		if (GetTotalTimeFlatMode().TotalHours >= 1) {
			return (int)GetTotalTimeFlatMode().TotalHours + "h " + GetTotalTimeFlatMode().Minutes + "m " + GetTotalTimeFlatMode().Seconds + "s";
		}

		if (GetTotalTimeFlatMode().Minutes >= 1) {
			if (GetTotalTimeFlatMode().Hours < 1)
				return GetTotalTimeFlatMode().Minutes + "m " + GetTotalTimeFlatMode().Seconds + "s";
		}

		return GetTotalTimeFlatMode().Seconds + "s";
	}

	public static string GetTimeSpentVanishMode ()
	{
		if (GetTotalTimeVanishMode().TotalHours >= 1) {
			return (int)GetTotalTimeVanishMode().TotalHours + "h " + GetTotalTimeVanishMode().Minutes + "m " + GetTotalTimeVanishMode().Seconds + "s";
		}

		if (GetTotalTimeVanishMode().Minutes >= 1) {
			if (GetTotalTimeVanishMode().Hours < 1)
				return GetTotalTimeVanishMode().Minutes + "m " + GetTotalTimeVanishMode().Seconds + "s";
		}

		return GetTotalTimeVanishMode().Seconds + "s";
	}

	public static string GetTimeSpentSlashMode ()
	{
		if (GetTotalTimeSlashMode().TotalHours >= 1) {
			return (int)GetTotalTimeSlashMode().TotalHours + "h " + GetTotalTimeSlashMode().Minutes + "m " + GetTotalTimeSlashMode().Seconds + "s";
		}

		if (GetTotalTimeSlashMode().Minutes >= 1) {
			if (GetTotalTimeSlashMode().Hours < 1)
				return GetTotalTimeSlashMode().Minutes + "m " + GetTotalTimeSlashMode().Seconds + "s";
		}

		return GetTotalTimeSlashMode().Seconds + "s";
	}

	public static string GetTimeSpentOneChanceMode ()
	{
		if (GetTotalTimeOneChanceMode().TotalHours >= 1) {
			return (int)GetTotalTimeOneChanceMode().TotalHours + "h " + GetTotalTimeOneChanceMode().Minutes + "m " + GetTotalTimeOneChanceMode().Seconds + "s";
		}

		if (GetTotalTimeOneChanceMode().Minutes >= 1) {
			if (GetTotalTimeOneChanceMode().Hours < 1)
				return GetTotalTimeOneChanceMode().Minutes + "m " + GetTotalTimeOneChanceMode().Seconds + "s";
		}

		return GetTotalTimeOneChanceMode().Seconds + "s";
	}

	public static string GetTimeSpentFlipMode ()
	{
		if (GetTotalTimeFlipMode().TotalHours >= 1) {
			return (int)GetTotalTimeFlipMode().TotalHours + "h " + GetTotalTimeFlipMode().Minutes + "m " + GetTotalTimeFlipMode().Seconds + "s";
		}

		if (GetTotalTimeFlipMode().Minutes >= 1) {
			if (GetTotalTimeFlipMode().Hours < 1)
				return GetTotalTimeFlipMode().Minutes + "m " + GetTotalTimeFlipMode().Seconds + "s";
		}

		return GetTotalTimeFlipMode().Seconds + "s";
	}

	public static string GetTimeSpentSpikeMode ()
	{
		if (GetTotalTimeSpikeMode().TotalHours >= 1) {
			return (int)GetTotalTimeSpikeMode().TotalHours + "h " + GetTotalTimeSpikeMode().Minutes + "m " + GetTotalTimeSpikeMode().Seconds + "s";
		}

		if (GetTotalTimeSpikeMode().Minutes >= 1) {
			if (GetTotalTimeSpikeMode().Hours < 1)
				return GetTotalTimeSpikeMode().Minutes + "m " + GetTotalTimeSpikeMode().Seconds + "s";
		}

		return GetTotalTimeSpikeMode().Seconds + "s";
	}

	public static string GetTimeSpentMultipleMode ()
	{
		if (GetTotalTimeMultipleMode().TotalHours >= 1) {
			return (int)GetTotalTimeMultipleMode().TotalHours + "h " + GetTotalTimeMultipleMode().Minutes + "m " + GetTotalTimeMultipleMode().Seconds + "s";
		}

		if (GetTotalTimeMultipleMode().Minutes >= 1) {
			if (GetTotalTimeMultipleMode().Hours < 1)
				return GetTotalTimeMultipleMode().Minutes + "m " + GetTotalTimeMultipleMode().Seconds + "s";
		}

		return GetTotalTimeMultipleMode().Seconds + "s";
	}

	/// <summary>
	/// Returns true only on the first call ever for this PlayerPrefs store, because it sets the
	/// flag to 1 before returning. Every later call, even within the same session, returns false,
	/// so callers should keep the result rather than ask twice.
	/// </summary>
	public static bool IsFirstTime ()
	{
		if (PlayerPrefs.GetInt ("IsFirstTime") == 0) {
			PlayerPrefs.SetInt ("IsFirstTime", 1);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sum of the nine games-played counters, with missing keys counting as 0. If only 3 classic
	/// and 2 flip games are recorded, it returns "5".
	/// </summary>
	public static string GetTotalGamePlayed ()
	{
		return (PlayerPrefs.GetInt (GAME_PLAYED_CLASSIC_MODE) +
		PlayerPrefs.GetInt (GAME_PLAYED_REVERSE_MODE) +
		PlayerPrefs.GetInt (GAME_PLAYED_FLAT_MODE) +
		PlayerPrefs.GetInt (GAME_PLAYED_VANISH_MODE) +
		PlayerPrefs.GetInt (GAME_PLAYED_SLASH_MODE) +
		PlayerPrefs.GetInt (GAME_PLAYED_ONE_CHANCE_MODE) +
		PlayerPrefs.GetInt (GAME_PLAYED_FLIP_MODE) +
		PlayerPrefs.GetInt (GAME_PLAYED_SPIKE_MODE) +
		PlayerPrefs.GetInt (GAME_PLAYED_MULTIPLE_MODE)).ToString();
	}
}
