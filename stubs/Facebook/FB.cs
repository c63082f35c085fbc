// Stand-in for the Facebook SDK (FB): a local sign-in and score board, no network.
// It serves the calls FacebookManager makes: FB.Init (then FB.IsInitialized), FB.Login (then
// FB.IsLoggedIn and FB.UserId, read by RankingTable and ScoreMap), and FB.API for the score list
// ("/<app>/scores" or "/me/scores", GET), posting the player's score ("/me/scores", POST, form
// field "score"), the granted permissions ("/me/permissions", GET) and a user's profile picture
// ("/<id>/picture?width=..&height=..", GET). The user is the one named by
// the environment variables FB_USER_ID and FB_USER_NAME; without FB_USER_ID the log-in is
// cancelled. The scores live in the JSON file named by FB_SCORES_FILE (default fb_scores.json in the
// current directory), in the Graph API shape {"data":[{"user":{"id":..,"name":..},"score":..}]}
// that ListScores in src/ApplicationData.cs reads. Callbacks run at once, inside the call.
// There is no art: the picture of the signed-in user or of a user on the score board is a blank
// one of the asked size; any other user's is an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod { GET, POST }

public class FBResult
{
	/// <summary>
	/// JSON body of the answer; empty on an error.
	/// </summary>
	public string Text { get; private set; }
	/// <summary>
	/// Null when the call succeeded.
	/// </summary>
	public string Error { get; private set; }
	/// <summary>
	/// The picture asked for; null for other answers.
	/// </summary>
	public Texture2D Texture { get; private set; }

	public FBResult(string text, string error = null, Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}
}

public static class FB
{
	static string sUserName;
	static string sGrantedScopes = "";

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";
	public static string AppId { get { return "local-app"; } }

	static string ScoresFile
	{
		get { return Environment.GetEnvironmentVariable("FB_SCORES_FILE") ?? "fb_scores.json"; }
	}

	public static void Init(InitDelegate onInitComplete)
	{
		IsInitialized = true;
		Debug.Log("[fb] init");
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		string id = Environment.GetEnvironmentVariable("FB_USER_ID");
		if (string.IsNullOrEmpty(id))
		{
			Debug.Log("[fb] login cancelled (no FB_USER_ID)");
			callback(new FBResult("", "Login cancelled"));
			return;
		}
		IsLoggedIn = true;
		UserId = id;
		sUserName = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? id;
		sGrantedScopes = scope ?? "";
		Debug.Log("[fb] logged in as " + sUserName + " (" + id + ")");
		callback(new FBResult(new JObject { ["user_id"] = id, ["granted_scopes"] = sGrantedScopes }.ToString(Formatting.None)));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		Debug.Log("[fb] " + method + " " + query);
		string path = query.Split('?')[0];
		FBResult result;
		if (!IsLoggedIn)
		{
			result = new FBResult("", "Not logged in");
		}
		else if (path.EndsWith("/scores") && method == HttpMethod.GET)
		{
			// A score file that is not JSON answers an error, as a server would, not an exception.
			try
			{
				result = new FBResult(new JObject { ["data"] = new JArray(LoadScores().OrderByDescending(s => (double)s["score"])) }.ToString(Formatting.None));
			}
			catch (JsonReaderException e)
			{
				result = new FBResult("", e.Message);
			}
		}
		else if (path == "/me/scores" && method == HttpMethod.POST && formData != null && formData.ContainsKey("score"))
		{
			SaveScore(formData["score"]);
			result = new FBResult("{\"success\":true}");
		}
		else if (path == "/me/permissions" && method == HttpMethod.GET)
		{
			JArray granted = new JArray();
			foreach (string permission in sGrantedScopes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				granted.Add(new JObject { ["permission"] = permission.Trim(), ["status"] = "granted" });
			}
			result = new FBResult(new JObject { ["data"] = granted }.ToString(Formatting.None));
		}
		else if (path.EndsWith("/picture") && method == HttpMethod.GET)
		{
			string id = path.Substring(1, path.Length - "/picture".Length - 1);
			bool known = id == UserId || LoadScores().Any(s => (string)s["user"]?["id"] == id);
			result = known ? new FBResult("", null, new Texture2D(QueryNumber(query, "width"), QueryNumber(query, "height")))
				: new FBResult("", "Unknown user: " + id);
		}
		else
		{
			result = new FBResult("", "Unsupported: " + query);
		}
		if (callback != null) callback(result);
	}

	// A whole-number parameter of the query, e.g. width=100.
	static int QueryNumber(string query, string name)
	{
		return int.Parse(Regex.Match(query, "[?&]" + name + "=([0-9]+)").Groups[1].Value);
	}

	static List<JObject> LoadScores()
	{
		if (!File.Exists(ScoresFile)) return new List<JObject>();
		JToken data = JObject.Parse(File.ReadAllText(ScoresFile))["data"];
		return data == null ? new List<JObject>() : data.Children<JObject>().ToList();
	}

	// Replaces the signed-in user's entry, as a newly posted score replaces the old one.
	static void SaveScore(string score)
	{
		long whole;
		JToken value = long.TryParse(score, out whole) ? (JToken)whole : (JToken)double.Parse(score, System.Globalization.CultureInfo.InvariantCulture);
		List<JObject> scores = LoadScores();
		scores.RemoveAll(s => (string)s["user"]?["id"] == UserId);
		scores.Add(new JObject { ["user"] = new JObject { ["id"] = UserId, ["name"] = sUserName }, ["score"] = value });
		File.WriteAllText(ScoresFile, new JObject { ["data"] = new JArray(scores) }.ToString(Formatting.Indented));
		Debug.Log("[fb] score " + score + " saved for " + sUserName);
	}
}
