// Stand-in for the game's score server (its PHP scripts): an HTTP server on 127.0.0.1 that stores the scores,
// Facebook scores and Facebook achievements really posted to it (in a file in the data folder) and answers
// the game's queries from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class ScoreServer : IDisposable
{
	public class Score { public int score { get; set; } public int category { get; set; } public string userid { get; set; } public string nickname { get; set; } public string userdata { get; set; } public long time { get; set; } }
	public class Achievement { public string url { get; set; } public string userid { get; set; } }
	public class Store
	{
		public List<Score> scores { get; set; } = new List<Score>();
		public Dictionary<string, int> fbScores { get; set; } = new Dictionary<string, int>();
		public List<Achievement> fbAchievements { get; set; } = new List<Achievement>();
	}

	readonly HttpListener listener = new HttpListener();
	readonly string file;
	readonly string appId;
	readonly object gate = new object();
	Store store = new Store();
	/// <summary>Clock of the server, in seconds (a setting for tests).</summary>
	public Func<long> now = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	/// <summary>Facebook user id to name (the social graph).</summary>
	public Func<string, string> facebookName = id => id;

	public string Url { get; private set; }

	public ScoreServer(string dataDir, string facebookAppId)
	{
		appId = facebookAppId;
		file = Path.Combine(dataDir, "score-server.json");
		if (File.Exists(file)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file));
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch { return; }
			string body;
			int status = 200;
			try { lock (gate) body = Answer(ctx.Request.Url.AbsolutePath.Trim('/'), ctx.Request.QueryString); }
			catch (Exception e) { status = 400; body = e.Message; }
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	static int Int(string s) { return int.Parse(s ?? throw new ArgumentException("missing value")); }

	string Answer(string path, System.Collections.Specialized.NameValueCollection q)
	{
		switch (path)
		{
			case "score_update.php":
				store.scores.Add(new Score { score = Int(q["score"]), category = Int(q["category"]), userid = q["userid"], nickname = q["nickname"], userdata = q["userdata"], time = now() });
				Save();
				return "true";
			case "score_get.php":
				{
					int category = Int(q["category"]);
					IEnumerable<Score> list = store.scores.Where(s => s.category == category);
					if (q["userid"] != null) list = list.Where(s => s.userid == q["userid"]);
					else
					{
						long since = q["when"] == "daily" ? now() - 86400 : q["when"] == "weekly" ? now() - 7 * 86400 : long.MinValue;
						list = list.Where(s => s.time >= since);
					}
					list = list.OrderByDescending(s => s.score).ThenBy(s => s.time);
					if (q["count"] != null) list = list.Skip(Int(q["start"])).Take(Int(q["count"]));
					return JsonSerializer.Serialize(new
					{
						time_now = now(),
						score_array = list.Select(s => new Dictionary<string, string> { { "score", "" + s.score }, { "nickname", s.nickname }, { "userid", s.userid }, { "category", "" + s.category }, { "time", "" + s.time } })
					});
				}
			case "fb_post_score.php":
				store.fbScores[q["userid"]] = Int(q["score"]);
				Save();
				return "true";
			case "fb_get_score.php":
				{
					var list = store.fbScores.Where(p => q["all_scores"] == "1" || p.Key == q["userid"]).OrderByDescending(p => p.Value);
					return JsonSerializer.Serialize(new { data = list.Select(p => new { score = p.Value, user = new { id = p.Key, name = facebookName(p.Key) }, application = new { id = appId } }) });
				}
			case "fb_post_achievement.php":
				if (!store.fbAchievements.Any(a => a.url == q["achievement"] && a.userid == q["userid"]))
					store.fbAchievements.Add(new Achievement { url = q["achievement"], userid = q["userid"] });
				Save();
				return "true";
			case "fb_get_user_achievements.php":
				return JsonSerializer.Serialize(new { data = store.fbAchievements.Where(a => a.userid == q["userid"]).Select(a => new { application = new { id = appId }, achievement = new { url = a.url, title = a.url, id = a.url } }) });
			case "fb_get_achievements.php":
				return JsonSerializer.Serialize(new { data = store.fbAchievements.Select(a => a.url).Distinct().Select(u => new { application = new { id = appId }, data = new { points = 0 }, image = new object[0], url = u, title = u, description = u, id = u }) });
			default:
				throw new ArgumentException("unknown script " + path);
		}
	}

	void Save()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, JsonSerializer.Serialize(store));
	}

	public void Dispose() { listener.Close(); }
}
