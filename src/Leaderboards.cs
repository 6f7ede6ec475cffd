/*
 * Keeps a local top-score list per leaderboard, stores it in a text file and reports scores to
 * Google Play Games. SubmitScore adds a score, sorts and trims the list and saves it. If the
 * player is signed in, it also reports the score and remembers it, so the ScoreReported callback
 * can mark matching entries as reported. Start sets the static instance and loads the file.
 * ShowLeaderboards signs in on request; after authentication, the first unreported local score is
 * resubmitted before the board UI is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Leaderboards : MonoBehaviour {
	private static string[] _androidLeaderboardID = new string[1]{"ANDROID_LEADERBOARD_ID"};
	private static string[] _iosLeaderboardID = new string[1]{"IOS_LEADERBOARD_ID"};
	/// <summary>
	/// One list per board; an entry stays null until the first SubmitScore or Load.
	/// </summary>
	private static List<ScoreData>[] _localScores = new List<ScoreData>[1];
	private static int _totalBoards = 1;
	private static int _maxScoresPerLeaderboard = 10;
	/// <summary>
	/// Written as the first file line; Load reads format 0 (score lines only) and format 1 (score
	/// and reported-flag pairs).
	/// </summary>
	private static int _version = 1;
	private class ScoreData {
		public int Score;
		public bool Reported;
		public ScoreData(int score, bool reported) {
			this.Score = score;
			this.Reported = reported;
		}
	}

	/// <summary>
	/// Only one pending report is tracked; a second submit before the callback overwrites these.
	/// </summary>
	private static int _lastReportedLeaderboard = 0;
	private static int _lastReportedScore = 0;

	private static Leaderboards _instance = null;

	void Start() {
		_instance = this;
		Load();
	}

	void ShowLeaderboard() {
		bool handled = false;

		if(Leaderboards._localScores != null && Leaderboards._localScores.Length > 0 && Leaderboards._localScores[0] != null) {
			for(int i = 0; i < Leaderboards._localScores[0].Count && !handled; ++i) {
				if(!Leaderboards._localScores[0][i].Reported) {
					// storeLocal is false, so the resend does not add a duplicate local entry.
					Leaderboards.SubmitScore(0, Leaderboards._localScores[0][i].Score, true, false);
					handled = true;
				}
			}
		}

		Leaderboards.ShowLeaderboards(false);
	}

	static void Authenticated(bool authenticated) {
		_instance.ShowLeaderboard();
	}

	static void ScoreReported(bool success) {
		if(success) {
			for(int i = 0; i < Leaderboards._localScores[Leaderboards._lastReportedLeaderboard].Count; ++i) {
				// Every entry equal to the reported score is marked, including duplicates of it.
				if(Leaderboards._localScores[Leaderboards._lastReportedLeaderboard][i].Score == Leaderboards._lastReportedScore) {
					Leaderboards._localScores[Leaderboards._lastReportedLeaderboard][i].Reported = true;
				}
			}
		}
	}

	public static void ShowLeaderboards(bool authenticate) {
		if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
		} 
		else if(authenticate) {
			GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(Leaderboards.Authenticated);
		}
	}

	public static void SubmitScore(int leaderboard, long score, bool descending, bool storeLocal = true) {
		if(storeLocal) {
			for(int i = 0; i < _totalBoards; ++i) {
				if(_localScores[i] == null) {
					_localScores[i] = new List<ScoreData>();
				}
			}
			_localScores[leaderboard].Add(new ScoreData((int)score, false));
			// A descending sort puts the best score at index 0, where GetHighScore reads it:
			// adding 40 to [50,30] gives [50,40,30].
			if(descending) {
				_localScores[leaderboard].Sort(SortDescending);
			}
			else {
				_localScores[leaderboard].Sort(SortAscending);
			}
			// Trims from the end, keeping the first _maxScoresPerLeaderboard entries in sorted
			// order.
			while(_localScores[leaderboard].Count > _maxScoresPerLeaderboard) {
				_localScores[leaderboard].RemoveAt(_localScores[leaderboard].Count-1);
			}
			Save();
		}

		if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
			_lastReportedScore = (int)score;
			_lastReportedLeaderboard = leaderboard;
			// Reports go to the Android ID list; the iOS list is not read here.
			GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, _androidLeaderboardID[leaderboard], ScoreReported);
		}
	}

	static int SortDescending(ScoreData a, ScoreData b) {
		return b.Score - a.Score;
	}

	static int SortAscending(ScoreData a, ScoreData b) {
		return a.Score - b.Score;
	}

	public static int GetHighScore(int leaderboardIndex) {
		int score = 0;
		// Returns 0 for an index out of range, a null list or an empty list.
		if(leaderboardIndex >= 0 && leaderboardIndex < _localScores.Length && _localScores[leaderboardIndex] != null && _localScores[leaderboardIndex].Count >= 1) {
			score = _localScores[leaderboardIndex][0].Score;
		}
		return score;
	}

	public static void Save() {
		string path = Application.persistentDataPath + "/hs.dat"; 
		FileStream fs = new FileStream(path, FileMode.OpenOrCreate);
		StreamWriter sw = new StreamWriter(fs);

		int length = _localScores.Length;
		// File layout: version, board count, then for each board its entry count followed by score
		// and True/False lines. One board holding 50 (reported) and 30 gives
		// 1,1,2,50,True,30,False.
		sw.WriteLine(string.Empty + _version);
		sw.WriteLine(string.Empty + length);
		for(int i = 0; i < length; ++i) {
			int scoresLength = _localScores[i].Count;
			sw.WriteLine(scoresLength);
			for(int j = 0; j < scoresLength; ++j) {
				sw.WriteLine(_localScores[i][j].Score);
				sw.WriteLine(_localScores[i][j].Reported);
			}
		}
		sw.Flush();
		fs.Close();
	}

	public static void Load() {
		int length;
		int scoresLength;

		string path = Application.persistentDataPath + "/hs.dat";
		if(File.Exists(path)) {

			FileStream fs = new FileStream(path, FileMode.Open);
			StreamReader sr = new StreamReader(fs);
			int version = int.Parse(sr.ReadLine());
			// Format 0 has no flags, so its entries load as unreported and are offered for
			// resubmission. A version other than 0 or 1 leaves _localScores unchanged.
			if(version == 0) {
				length = int.Parse(sr.ReadLine());
				_localScores = new List<ScoreData>[length];
				for(int i = 0; i < length; ++i) {
					scoresLength = int.Parse(sr.ReadLine());
					_localScores[i] = new List<ScoreData>();
					for(int j = 0; j < scoresLength; ++j) {
						int score = int.Parse(sr.ReadLine());
						bool reported = false;
						_localScores[i].Add(new ScoreData(score, reported));
					}
				}
			}
			else if(version == 1) {
				length = int.Parse(sr.ReadLine());
				_localScores = new List<ScoreData>[length];
				for(int i = 0; i < length; ++i) {
					scoresLength = int.Parse(sr.ReadLine());
					_localScores[i] = new List<ScoreData>();
					for(int j = 0; j < scoresLength; ++j) {
						int score = int.Parse(sr.ReadLine());
						bool reported =  bool.Parse(sr.ReadLine());
						_localScores[i].Add(new ScoreData(score, reported));
					}
				}
			}


			fs.Close();
		}
	}
}
