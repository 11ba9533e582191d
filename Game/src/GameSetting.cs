/*
 * Holds tuning values as mutable static fields shared across the game: skill costs, coin and item
 * score tables, experience per gain and timed effect durations.
 */
using UnityEngine;

public static class GameSetting {
    public static string g_strInviteContent = "【梦幻水世界】BABY好友们，我正在和萌鸭军团对抗呢！快来一起玩吧！http://www.water-game.example";

    //Consume
    public static int g_nSkillAConsume = 200;
    public static int g_nSkliiBConsume = 1000;

    /// <summary>
    /// Both arrays have four entries; index 2 holds 50 and 10.
    /// </summary>
    public static int[] g_nGetCoinNum = {1, 10, 50, 100};
    public static int[] g_nGetCoinPoint = {1, 5, 10, 15};

    /// <summary>
    /// Fifteen entries, the last worth zero.
    /// </summary>
    public static int[] g_nGetItemScore = {2, 10, 20, 100, 200, 100, 100, 100, 100, 200, 100, 100, 100, 100, 0};

    public static int g_nGetExp = 10;

    //消耗相关
    public static bool g_bAddItemTime = false;

    public static float g_fDoubleBonusTime = 6.0f;
    public static float g_fDoubleFireTime = 6.0f;
    public static float g_fMagnetTime = 6.0f;
    public static float g_fMaxLvTime = 6.0f;
    public static float g_fLowFastTime = 4.0f;
    public static float g_fMiddleFastTime = 6.0f;
    public static float g_fHighFastTime = 8.0f;
}
