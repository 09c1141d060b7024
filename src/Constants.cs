/*
 * Holds the PlayerPrefs key names shared across the game, a few fixed values, and two static
 * settings that Init puts back to their start values. GetData returns the keys for the coin total,
 * the five hero levels and the selected hero, in that order.
 */
using System.Collections.Generic;

public class Constants {

    public const bool TestMode = false;
    public const bool DeleteAll = false;

    public const string VERSION_CODE = "version code";

    public const string TOTAL_COIN = "total coin";
    public const string TOTAL_CRYSTAL = "total crystal";
    public const string HISTORY_HIGHEST = "history highest";

    public const string CHARACTER_LEVEL_1 = "CharacterLevel1";
    public const string CHARACTER_LEVEL_2 = "CharacterLevel2";
    public const string CHARACTER_LEVEL_3 = "CharacterLevel3";
    public const string CHARACTER_LEVEL_4 = "CharacterLevel4";
    public const string CHARACTER_LEVEL_5 = "CharacterLevel5";

    public const string CHARACTER_FIGURE_1 = "CharacterFigure1";
    public const string CHARACTER_FIGURE_2 = "CharacterFigure2";
    public const string CHARACTER_FIGURE_3 = "CharacterFigure3";
    public const string CHARACTER_FIGURE_4 = "CharacterFigure4";
    public const string CHARACTER_FIGURE_5 = "CharacterFigure5";

    public const string CHARACTER_SELECTED = "CharacterSelected";

    public const string LOCAL_USERNAME = "local username";
    public const string LOCAL_PASSWORD = "local password";
    public const string LOCAL_MOBILE = "local mobile";
    public const string LOCAL_SESSION = "local session";

    public const string FIRST_START_UP = "first_start_up";

    /// <summary>
    /// Static and writable, unlike the consts around it; Init sets it back to 0.
    /// </summary>
    public static int GameLevel;
    private const int InitLevel = 0; 

    // The game play speed setting.
    public static float GameSpeed = 1f;
    private const float InitSpeed = 1f;

    public const int XiaodiMaxNumber = 10;

    public const int CoinCountAds = 666;
    public const int CoinCount1Yuan = 66666;

    /// <summary>
    /// Resets GameSpeed to 1 and GameLevel to 0.
    /// </summary>
    public static void Init() {
        GameSpeed = InitSpeed;
        GameLevel = InitLevel;

    }

    /// <summary>
    /// A new list is built on each call, so a caller can change its copy without affecting other
    /// callers.
    /// </summary>
    public static List<string> GetData() {
        List<string> listData = new List<string>();
        listData.Add(TOTAL_COIN);
        listData.Add(CHARACTER_LEVEL_1);
        listData.Add(CHARACTER_LEVEL_2);
        listData.Add(CHARACTER_LEVEL_3);
        listData.Add(CHARACTER_LEVEL_4);
        listData.Add(CHARACTER_LEVEL_5);
        listData.Add(CHARACTER_SELECTED);
        return listData;
    }
}
