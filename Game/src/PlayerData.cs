/*
 * Keeps player and session values as mutable static fields, readable and writable from anywhere
 * without an instance.
 */
using UnityEngine;

public static class PlayerData {

	public static bool g_bsettlement;
	public static int g_nOriginalGameExp;
	public static int g_nOriginalGameCoin;
	public static int g_nOriginalGameScore;

	public static int g_nNewExp; 
	public static int g_nNewCoin;
	public static int g_nNewScore;

    public static int g_nSceneNum;

    public static float g_dragSpeed = 1.5f;
    public static int g_nTotalFriendshipPoints = 5550;
    public static long g_nTotalDiammand = 4;

    public static int g_nTotalUpdateCostNumber = 3;
}
