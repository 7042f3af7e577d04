/*
 * Holds shared static settings: device type names, store and leaderboard identifiers, a PC flag
 * and a gravity value. Its lifecycle methods are empty.
 */
using UnityEngine;

public class Const : MonoBehaviour {
    public static string deviceType = "";
    public static string IPAD = "ipad";
    public static string IPHONE = "iphone";
    public static string IPHONE5 = "iphone5";
    public static string LEADER_BOARD_ID = "com.velrotra.balloonhero";

    public static int appid = 12345678;
    public static string AppId = "itms-apps://itunes.apple.com/id12345678?mt=8";
    public static string AndroidBuddleId = "com.velrotra.balloonhero";
    public static bool IS_PC = false;

    /// <summary>
    /// Integer, so fractional gravity values cannot be stored here.
    /// </summary>
    public static int Gravity = 10;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
