/// <summary>
/// The English texts, one static field per key (fields, not consts, so Localize.GetMemberName can
/// read their names). The mode keys match GameModeManager's mode strings.
/// </summary>
public static class Messages
{
    /// <summary>
    /// These are static fields that are not readonly, so any code can assign a new text to one, and
    /// every later read sees it.
    /// </summary>
    public static string resume = "Resume";
    public static string resume_game = "Do you want to resume the game?";
    public static string paused = "Paused";
    public static string exit = "Exit";
    public static string exit_game = "Do you want to exit the game?";
    public static string ok = "OK";
    public static string no = "No";
    public static string yes = "Yes";
    public static string share = "Share";
    public static string success = "Success";
    public static string oops = "Oops!";
    public static string there_was_a_problem_during_purchase = "There was a problem during the purchase.";
    public static string there_was_a_problem_connection_to_the_network = "There was a problem connecting to the network.";
    public static string purchases_restored = "Your purchases have been restored.";
    public static string shared_title = "Try this game!";
    public static string download_this_amazing_game = "Download this amazing game and beat my score.";
    /// <summary>
    /// {0} and {1} are composite-format slots, the mode and the score going by the wording; they
    /// are filled only when the text goes through a formatting call such as string.Format.
    /// </summary>
    public static string my_best_score = "My best score in {0} mode is {1}!";
    public static string score_shared = "Your score has been shared.";
    public static string rate = "Rate";
    public static string if_you_like_this_game = "If you like this game, please take a moment to rate it.";
    public static string new_record = "New record!";
    public static string best = "Best";
    public static string score = "Score";
    public static string that_is_wonderful = "That is wonderful! Share your score with your friends.";

    /// <summary>
    /// Each mode key is its displayed name in lower case with underscores for spaces, so one_chance
    /// reads One Chance.
    /// </summary>
    public static string classic = "Classic";
    public static string reverse = "Reverse";
    public static string flat = "Flat";
    public static string one_chance = "One Chance";
    public static string vanish = "Vanish";
    public static string slash = "Slash";
    public static string flip = "Flip";
    public static string spike = "Spike";
    public static string multiple = "Multiple";
}
