/*
 * Wraps the NPBinding game services: sign-in, the leaderboard and achievement screens, score
 * reporting and achievements for tile counts. Start schedules Login two seconds later, and Login
 * signs in only when the local user is not yet authenticated. The leaderboard screen and score
 * reporting check sign-in first, while the achievements screen and achievement progress do not.
 * Callers reach it through instance, which finds an existing scene object but never creates one.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;

public class ServiceManager : MonoBehaviour {

	public static ServiceManager _instance = null;
	
	public static bool isActive {
		get { return _instance != null; }
	}

	/// <summary>
	/// Finds the component once with FindObjectOfType and caches it, returning null if none is in
	/// the scene. isActive reads only the cached field, so it stays false until this getter has
	/// found the object.
	/// </summary>
	public static ServiceManager instance {
		get {
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ServiceManager)) as ServiceManager;
			}
			
			return _instance;
		}
	}

	void Start() {
		
		
		// Invoke calls Login by name after 2 seconds, so the string must match the method name.
		Invoke("Login", 2.0f);
	}
	
	
	public void Login() {
		
		if (!NPBinding.GameServices.LocalUser.IsAuthenticated) {
			
			LoginUserToGameService();
			
		}
	}

	
	private void LoginUserToGameService()
	{
		// Perform Game Service Sign-In Call
		NPBinding.GameServices.LocalUser.Authenticate((success, error) =>
		                                              {
			if (success)
			                                          {    
				Debug.Log("Sign-In Successfully");
				
				Debug.Log ("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
			}
			else
			{
				Debug.Log ("Sign-In Failed with error " + error);
			}
		});
		
	}
	
	public void Leaderboards(string leaderboardID) {
		
		if (NPBinding.GameServices.LocalUser.IsAuthenticated) {

			NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(leaderboardID, eLeaderboardTimeScope.ALL_TIME, delegate(string error) {
				Debug.Log("Closed leaderboard UI. error:" + error);
			});
			
		} else {
			
			// When signed out, this starts sign-in but does not open the leaderboard afterwards;
			// the caller has to ask again.
			LoginUserToGameService();
			
		}
		
	}
	
	/// <summary>
	/// Reports GameData.score to the high_scores leaderboard, with an empty completion callback.
	/// </summary>
	public void sendScore() {
		
		if (NPBinding.GameServices.LocalUser.IsAuthenticated) {
			
			// Nothing is sent while the user is signed out.
			NPBinding.GameServices.ReportScoreWithGlobalID("high_scores", GameData.score, OnScoreLeaderboardComplete);
			
		}
		
	}
	
	public void Achievements() {
		
		// Opens the achievements screen without checking sign-in first.
		NPBinding.GameServices.ShowAchievementsUI(OnShowAchievementViewFinished);
		
	}
	
	/// <summary>
	/// Each threshold has a window of five counts (six for 20000), and a report goes out only when
	/// hits falls inside one; e.g. 1003 reports tiles_1000 with 30, while 1005 reports nothing. The
	/// windows do not overlap, so a call sends at most one report. Repeated calls with counts
	/// inside the same window report the same achievement each time.
	/// </summary>
	public void CheckAchievements(int hits) {
		
		if (hits >= 20000 && hits < 20006) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_20000", 30, OnAchievementComplete);
		}
		
		if (hits >= 15000 && hits < 15005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_15000", 30, OnAchievementComplete);
		}
		
		if (hits >= 10000 && hits < 10005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_10000", 30, OnAchievementComplete);
		}
		
		if (hits >= 9000 && hits < 9005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_9000", 30, OnAchievementComplete);
		}
		
		if (hits >= 8000 && hits < 8005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_8000", 30, OnAchievementComplete);
		}
		
		if (hits >= 7000 && hits < 7005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_7000", 30, OnAchievementComplete);
		}
		
		if (hits >= 6000 && hits < 6005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_6000", 30, OnAchievementComplete);
		}
		
		if (hits >= 5000 && hits < 5005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_5000", 30, OnAchievementComplete);
		}
		
		if (hits >= 4000 && hits < 4005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_4000", 30, OnAchievementComplete);
		}

		if (hits >= 3500 && hits < 3505) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_3500", 30, OnAchievementComplete);
		}
		
		if (hits >= 3000 && hits < 3005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_3000", 30, OnAchievementComplete);
		}
		
		if (hits >= 2500 && hits < 2505) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_2500", 30, OnAchievementComplete);
		}
		
		if (hits >= 2000 && hits < 2005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_2000", 30, OnAchievementComplete);
		}
		
		if (hits >= 1500 && hits < 1505) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_1500", 30, OnAchievementComplete);
		}
		
		if (hits >= 1000 && hits < 1005) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_1000", 30, OnAchievementComplete);
		}
		
		if (hits >= 900 && hits < 905) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_900", 30, OnAchievementComplete);
		}
		
		if (hits >= 800 && hits < 805) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_800", 30, OnAchievementComplete);
		}
		
		if (hits >= 700 && hits < 705) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_700", 30, OnAchievementComplete);
		}
		
		if (hits >= 600 && hits < 605) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_600", 30, OnAchievementComplete);
		}
		
		if (hits >= 500 && hits < 505) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_500", 30, OnAchievementComplete);
		}
		
		if (hits >= 400 && hits < 405) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_400", 30, OnAchievementComplete);
		}
		
		if (hits >= 300 && hits < 305) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_300", 30, OnAchievementComplete);
		}
		
		if (hits >= 250 && hits < 255) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_250", 30, OnAchievementComplete);
		}
		
		if (hits >= 200 && hits < 205) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_200", 30, OnAchievementComplete);
		}
		
		if (hits >= 180 && hits < 185) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_180", 30, OnAchievementComplete);
		}
		
		if (hits >= 140 && hits < 145) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_140", 30, OnAchievementComplete);
		}
		
		// The progress value differs for the lowest thresholds: 20 here, 15 for 80, 50 for 50 and
		// 20 for 20, while every threshold above uses 30.
		if (hits >= 100 && hits < 105) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_100", 20, OnAchievementComplete);
		}
		
		if (hits >= 80 && hits < 85) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_80", 15, OnAchievementComplete);
		}
		
		if (hits >= 50 && hits < 55) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_50", 50, OnAchievementComplete);
		}
		
		if (hits >= 20 && hits < 25) {
			NPBinding.GameServices.ReportProgressWithGlobalID("tiles_20", 20, OnAchievementComplete);
		}
		
		
	}
	
	/// <summary>
	/// The completion callbacks below ignore their result.
	/// </summary>
	public void OnAchievementComplete(bool _success, string _error)
	{
		
	}
	
	
	void OnShowLeaderboardUIWithIDComplete(string error)
	{
		
	}
	
	public void OnScoreLeaderboardComplete(bool _success, string _error) {
		
	}

	// Callback is called when achievement interface is closed.
	public void OnShowAchievementViewFinished(string _error)
	{
		
	}

}
