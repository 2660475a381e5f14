/// <summary>
/// Holds shared string constants in one place. There is a key named for the high score of each game
/// mode (classic, reverse, flat, vanish, slash, one-chance, flip, spike and multiple) and a
/// matching leaderboard identifier for each mode. It also holds sharing and store-page addresses, a
/// gift identifier, the tag of the menu UI, and keys named for a first served ad, a pop-up and a
/// ruby button. Because these are const, each value is compiled into the code that uses it.
/// </summary>
public class CONSTANT
{
	public const string FB_APP_LINK = "https://fb.me/YOUR_FB_APP_LINK_ID";
    public const string FB_IMAGE = "https://www.ralvetro.com/common/fb/dropple.png";
    public const string FB_PAGE_LINK = "https://www.facebook.com/RalveTro";
    public const string giftID = "YOUR_FB_GIFT_ID";
    public const string KEY_HS_CLASSIC = "key_hs";
    public const string KEY_HS_REVERSE = "key_hs_reverse";
    public const string KEY_HS_FLAT = "key_hs_flat";
    public const string KEY_HS_VANISH = "key_hs_vanish";
    public const string KEY_HS_SLASH = "key_hs_slash";
    public const string KEY_HS_ONE_CHANCE = "key_hs_one-chance";
	public const string KEY_HS_FLIP = "key_hs_flip";
	public const string KEY_HS_SPIKE = "key_hs_spike";
    public const string KEY_HS_MULTIPLE = "key_hs_multiple";
	public const string LEADERBOARD_ID_CLASSIC = "YOUR_LEADERBOARD_ID_CLASSIC";
    public const string LEADERBOARD_ID_REVERSE = "YOUR_LEADERBOARD_ID_REVERSE";
    public const string LEADERBOARD_ID_FLAT = "YOUR_LEADERBOARD_ID_FLAT";
    public const string LEADERBOARD_ID_VANISH = "YOUR_LEADERBOARD_ID_VANISH";
    public const string LEADERBOARD_ID_SLASH = "YOUR_LEADERBOARD_ID_SLASH";
    public const string LEADERBOARD_ID_ONE_CHANCE = "YOUR_LEADERBOARD_ID_ONE_CHANCE";
	public const string LEADERBOARD_ID_FLIP = "YOUR_LEADERBOARD_ID_FLIP";
	public const string LEADERBOARD_ID_SPIKE = "YOUR_LEADERBOARD_ID_SPIKE";
    public const string LEADERBOARD_ID_MULTIPLE = "YOUR_LEADERBOARD_ID_MULTIPLE";
	public const string RATE_URL = "https://play.google.com/store/apps/details?id=com.ralvetro.dropple";
    public const string TAG_MENU_UI = "UIMenu";
    public const string KEY_FIRST_AD_SERVED = "FirstAdServed";
    public const string WOW_POP_UP_SHOW = "wow_pop_up_show";
    public const string SHOW_25_RUBY_BUTTON = "show_fb25ruby_button";
}
