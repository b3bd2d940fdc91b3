/// <summary>
/// Values shared across the game. The blade ranges are strings because the modes parse them
/// with float.Parse each time they pick a speed, and write them back as they speed up.
/// </summary>
public static class Constants
{
    // Service switches. INAPPOFFILINEMODE stays false: purchases always go through the store.
    public static bool ISGOOGLEAVAILABLE = false;
    public static bool ISFACEBOOKAVAILABLE = true;
    public static bool INAPPOFFILINEMODE = false;

    // Background level; GamePlayBackgroundUpdator shows background 1 for levels 0 to 9.
    public static string LevelNo = "1";

    // Guillotine (and the shared lower bounds of Saw): blade fall time and the gap after "Go",
    // in seconds. Every few dodges a maximum shrinks by its Minus step down to its MaxToMin floor.
    // Fall times stay under 1.16 s so each drop scores at least 30 (35 / fall time).
    public static string BSpeedMin = "0.2";
    public static string BSpeedMax = "0.6";
    public static string BSpeedMaxToMin = "0.3";
    public static float BSpeedMinus = 0.05f;
    public static string GoMin = "0.2";
    public static string GoMax = "0.8";
    public static string GoMaxToMin = "0.3";
    public static float GoMinus = 0.05f;

    // Saw: the saw falls further than the guillotine blade, so its upper bounds start higher.
    public static string SawBSpeedMax = "0.7";
    public static string SawBSpeedMaxToMin = "0.35";
    public static string SawGoMax = "0.9";
    public static string SawGoMaxToMin = "0.35";

    // The other modes set these in Start and retryGame and step them by their own tiers; the
    // values here are their starting tiers.
    public static string WBSpeedMin = "0.55";
    public static string WBSpeedMax = "0.65";
    public static string SurvivalBSpeedMin = "0.6";
    public static string SurvivalBSpeedMax = "0.75";
    public static string RapidBSpeedMin = "0.65";
    public static string RapidBSpeedMax = "0.8";
    public static string TranBSpeedMin = "0.65";
    public static string TranBSpeedMax = "0.80";
    public static string BAKBSpeedMin = "0.45";
    public static string BAKBSpeedMax = "0.6";
}
