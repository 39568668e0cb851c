/*
 * Signs in through Google Play Games, tracks the result in connect, shows leaderboards and reports
 * step and turn scores.
 */
using UnityEngine;

public class RankingMng: MonoBehaviour {
	// ゲームセンターに接続しているか判定
	public static bool connect;
	public static void Auth() {
		// Cleared first, so connect becomes true only after a successful callback; the callback is
		// asynchronous, so it can still be false when Auth returns.
		connect = false;
		Debug.Log ("Start GameCenter Auth");
		// Activate makes Play Games the Social implementation that later Social calls use.
		GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate ((bool success) => {
			Debug.Log("login: " + success);
			if (success) {
				Debug.Log ("Authenticated, checking achievements");
				connect = true;
            } else {
                Debug.Log ("Failed to authenticate");
            }
        });
	}

	private static void ProcessAuthentication (bool success) {
        if (success) {
            Debug.Log ("Authenticated, checking achievements");
            connect = true;
		// 認証失敗した時
        } else {
            Debug.Log ("Failed to authenticate");
        }
    }
	
	/// <summary>
	/// リーダーボード画面表示
	/// </summary>
	public static void ShowLeaderboardUI() {
		Social.ShowLeaderboardUI();
	}
	
	/// <summary>
	/// リーダーボードへのスコアの記録
	/// </summary>
	/// <param name='step'>階段段数</param>
	/// <param name='turn'>曲がった回数</param>
	public static void ReportScore(long step, long turn) {
		// 記録したいリーダーボードのID
		string[] leaderboardID = new string[2];
		leaderboardID[0] = "YOUR_STEP_LEADERBOARD_ID";	// step
		leaderboardID[1] = "YOUR_TURN_LEADERBOARD_ID";    // turn
		
        Debug.Log("スコア " + step + " を次の Leaderboard に報告します。" + leaderboardID[0]);
        Debug.Log("スコア " + turn + " を次の Leaderboard に報告します。" + leaderboardID[1]);
		
		// スコア報告step
        Social.ReportScore(step, leaderboardID[0], (success) => {
            Debug.Log(success ? "スコア報告は成功しました" : "スコア報告は失敗しました");
        });
		
		// スコア報告turn
        Social.ReportScore(turn, leaderboardID[1], (success) => {
            Debug.Log(success ? "スコア報告は成功しました" : "スコア報告は失敗しました");
        });
	}
}
