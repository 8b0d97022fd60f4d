// Stand-in for the ad SDK maker's coupon, time-event and Facebook-like servers (not the real ones):
// a small local HTTP server on 127.0.0.1 that really checks coupon codes, users, expiry and single use,
// serves time events in their window and confirms them once per user, and records likes by auth key.
// Its data is put in by whoever starts it (the Add* methods, or a JSON file given to Main).
//
// Requests are matched by the last path segment, so the game's URL paths stay as they are:
//   excuteChkCoupon.ctv?userId&packageNm&couponNum       -> {"code":"CTBU","desc","data":[{compIdx,compCnt,compDesc}]}
//                                                            or a failure: NEU, IC, CEA, CUA, CUBU (with "desc")
//   excuteUseCoupon.ctv?userId&packageNm&couponNum        -> the same checks, then marks the coupon used: {"code":"Y"}
//   excuteUseCouponConf.ctv?userId&packageNm&couponNum    -> {"code":"Y"} if this user used it, else "N"
//   excuteGetEvt.ctv?userId&appPackage                    -> {"code":"310000","data":[{evtId,evtName,evtStartTime,evtEndTime,appId,compList}]}
//   excuteConfEvtOne.ctv?userId&appPackage&appId&evtId    -> "310000" once per user; "300201" again; "300000" unknown event
//   like21gClickView.ctv?authKey[&like=1]                 -> HTML page with a like link; with like=1 records the like
//   excuteGetLike.ctv?authKey                             -> "310000" liked, "300202" not liked, "300200" no key
//   excuteConfLike.ctv?authKey                            -> "310000" first time after a like, "300000" again, "300202"/"300200" as above
// Missing parameters answer "300200" on the event and like servers and "N" on the coupon server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;

namespace BecomeServer
{
	public class Reward
	{
		public int CompIdx { get; set; }
		public int CompCnt { get; set; }
		public string CompDesc { get; set; }
	}

	public class Coupon
	{
		public string Code { get; set; }
		public List<Reward> Rewards { get; set; } = new List<Reward>();
		/// <summary>Null: never expires. A time without zone is local time.</summary>
		public DateTime? Expires { get; set; }
		/// <summary>True: a shared code every user may use once (CUBU on a second use). False: one use in all (CUA).</summary>
		public bool OnePerUser { get; set; }
		/// <summary>Null: valid for every app package.</summary>
		public string Package { get; set; }
		[JsonIgnore] public HashSet<string> UsedBy = new HashSet<string>();
		[JsonIgnore] public HashSet<string> ConfirmedBy = new HashSet<string>();
	}

	public class TimeEvent
	{
		public string Package { get; set; }
		public string EvtId { get; set; }
		public string EvtName { get; set; }
		/// <summary>Null: the package name.</summary>
		public string AppId { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public List<Reward> CompList { get; set; } = new List<Reward>();
		[JsonIgnore] public HashSet<string> ConfirmedBy = new HashSet<string>();
	}

	/// <summary>The data file of Main: {"users":[…], "coupons":[…], "timeEvents":[…]}.</summary>
	public class ServerData
	{
		public List<string> Users { get; set; } = new List<string>();
		public List<Coupon> Coupons { get; set; } = new List<Coupon>();
		public List<TimeEvent> TimeEvents { get; set; } = new List<TimeEvent>();
	}

	public class Server : IDisposable
	{
		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
		{
			PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
			PropertyNameCaseInsensitive = true,
			Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		readonly object gate = new object();
		readonly HashSet<string> users = new HashSet<string>();
		readonly Dictionary<string, Coupon> coupons = new Dictionary<string, Coupon>(StringComparer.OrdinalIgnoreCase);
		readonly List<TimeEvent> events = new List<TimeEvent>();
		readonly HashSet<string> likes = new HashSet<string>();
		readonly HashSet<string> likeRewards = new HashSet<string>();
		readonly List<string> requests = new List<string>();
		HttpListener listener;
		Thread thread;

		/// <summary>The current time (coupon expiry, event windows). Tests may replace it.</summary>
		public Func<DateTime> Clock = () => DateTime.UtcNow;
		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

		/// <summary>Starts a server on 127.0.0.1; port 0 picks a free port.</summary>
		public static Server Start(int port = 0)
		{
			var server = new Server();
			for (int attempt = 0; ; attempt++)
			{
				int p = port != 0 ? port : FreePort();
				var l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try { l.Start(); }
				catch (HttpListenerException) when (port == 0 && attempt < 10) { l.Close(); continue; }
				server.listener = l;
				server.Port = p;
				break;
			}
			server.thread = new Thread(server.Loop) { IsBackground = true, Name = "BecomeServer" };
			server.thread.Start();
			return server;
		}

		static int FreePort()
		{
			var t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int p = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return p;
		}

		public void Stop()
		{
			var l = listener;
			listener = null;
			if (l != null) l.Close();
			if (thread != null && thread != Thread.CurrentThread) thread.Join(2000);
		}

		public void Dispose() { Stop(); }

		// ---- data entry ----

		public void AddUser(string id) { lock (gate) users.Add(id); }

		public void AddCoupon(string code, int rewardIdx, int rewardCount, string desc, DateTime? expires = null, bool onePerUser = false, string package = null)
		{
			AddCoupon(new Coupon
			{
				Code = code, Expires = expires, OnePerUser = onePerUser, Package = package,
				Rewards = { new Reward { CompIdx = rewardIdx, CompCnt = rewardCount, CompDesc = desc } },
			});
		}

		public void AddCoupon(Coupon coupon) { lock (gate) coupons[coupon.Code.Trim()] = coupon; }

		public void AddTimeEvent(string package, string evtId, DateTime start, DateTime end, int rewardIdx, int rewardCount, string rewardDesc, string evtName = null, string appId = null)
		{
			AddTimeEvent(new TimeEvent
			{
				Package = package, EvtId = evtId, EvtName = evtName ?? evtId, AppId = appId, Start = start, End = end,
				CompList = { new Reward { CompIdx = rewardIdx, CompCnt = rewardCount, CompDesc = rewardDesc } },
			});
		}

		public void AddTimeEvent(TimeEvent e) { lock (gate) events.Add(e); }

		public void Load(ServerData data)
		{
			foreach (var u in data.Users ?? new List<string>()) AddUser(u);
			foreach (var c in data.Coupons ?? new List<Coupon>()) AddCoupon(c);
			foreach (var e in data.TimeEvents ?? new List<TimeEvent>()) AddTimeEvent(e);
		}

		public void LoadJson(string json) { Load(JsonSerializer.Deserialize<ServerData>(json, JsonOptions)); }

		// ---- state ----

		public bool IsCouponUsed(string code, string userId = null)
		{
			lock (gate) return coupons.TryGetValue(code, out var c) && (userId == null ? c.UsedBy.Count > 0 : c.UsedBy.Contains(userId));
		}

		public bool IsCouponConfirmed(string code, string userId)
		{
			lock (gate) return coupons.TryGetValue(code, out var c) && c.ConfirmedBy.Contains(userId);
		}

		public bool IsEventConfirmed(string package, string evtId, string userId)
		{
			lock (gate) return events.Any(e => e.Package == package && e.EvtId == evtId && e.ConfirmedBy.Contains(userId));
		}

		public bool IsLiked(string authKey) { lock (gate) return likes.Contains(authKey); }
		public bool IsLikeRewarded(string authKey) { lock (gate) return likeRewards.Contains(authKey); }

		/// <summary>Every request received so far, as "path?query".</summary>
		public string[] Requests { get { lock (gate) return requests.ToArray(); } }

		// ---- HTTP ----

		void Loop()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try
				{
					var l = listener;
					if (l == null) return;
					ctx = l.GetContext();
				}
				catch (Exception) { return; }
				try { Handle(ctx); }
				catch (Exception ex) { Console.Error.WriteLine("BecomeServer: " + ex); }
				finally { try { ctx.Response.Close(); } catch (Exception) { } }
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			var url = ctx.Request.Url;
			var q = ParseQuery(url.Query);
			string name = url.AbsolutePath.TrimEnd('/');
			name = name.Substring(name.LastIndexOf('/') + 1);
			int status = 200;
			string body, type = "application/json; charset=utf-8";
			lock (gate)
			{
				requests.Add(url.AbsolutePath + url.Query);
				switch (name)
				{
					case "excuteChkCoupon.ctv": body = CheckCoupon(q, false); break;
					case "excuteUseCoupon.ctv": body = CheckCoupon(q, true); break;
					case "excuteUseCouponConf.ctv": body = ConfirmCoupon(q); break;
					case "excuteGetEvt.ctv": body = GetEvents(q); break;
					case "excuteConfEvtOne.ctv": body = ConfirmEvent(q); break;
					case "like21gClickView.ctv": body = LikePage(q, out status); type = "text/html; charset=utf-8"; break;
					case "excuteGetLike.ctv": body = GetLike(q, false); break;
					case "excuteConfLike.ctv": body = GetLike(q, true); break;
					default: status = 404; body = "not found"; type = "text/plain; charset=utf-8"; break;
				}
			}
			var bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		static Dictionary<string, string> ParseQuery(string query)
		{
			var d = new Dictionary<string, string>();
			foreach (var part in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int i = part.IndexOf('=');
				string k = WebUtility.UrlDecode(i < 0 ? part : part.Substring(0, i));
				d[k] = WebUtility.UrlDecode(i < 0 ? "" : part.Substring(i + 1)).Trim();
			}
			return d;
		}

		static string Get(Dictionary<string, string> q, string key) { return q.TryGetValue(key, out var v) ? v : ""; }

		// The clients run Regex.Unescape over the body before parsing it, so every backslash is sent doubled.
		static string Json(object o) { return JsonSerializer.Serialize(o, JsonOptions).Replace("\\", "\\\\"); }
		static string Code(string code, string desc) { return Json(new { code, desc }); }

		DateTime Now { get { return Clock().ToUniversalTime(); } }

		static object Rewards(List<Reward> rewards)
		{
			return rewards.Select(r => new { compIdx = r.CompIdx, compCnt = r.CompCnt, compDesc = r.CompDesc ?? "" }).ToArray();
		}

		string CheckCoupon(Dictionary<string, string> q, bool use)
		{
			string user = Get(q, "userId"), package = Get(q, "packageNm"), number = Get(q, "couponNum");
			if (package == "" || number == "") return Code("N", "Missing parameters.");
			if (user == "" || (users.Count > 0 && !users.Contains(user))) return Code("NEU", "Not a registered user.");
			if (!coupons.TryGetValue(number, out var c) || (c.Package != null && c.Package != package))
				return Code("IC", "Invalid coupon code.");
			if (c.Expires.HasValue && Now >= c.Expires.Value.ToUniversalTime()) return Code("CEA", "Expired coupon code.");
			if (c.OnePerUser && c.UsedBy.Contains(user)) return Code("CUBU", "Only one coupon per user.");
			if (!c.OnePerUser && c.UsedBy.Count > 0) return Code("CUA", "Coupon code already used.");
			if (!use) return Json(new { code = "CTBU", desc = "Coupon to be used.", data = Rewards(c.Rewards) });
			c.UsedBy.Add(user);
			return Code("Y", "Coupon used.");
		}

		string ConfirmCoupon(Dictionary<string, string> q)
		{
			string user = Get(q, "userId");
			if (!coupons.TryGetValue(Get(q, "couponNum"), out var c) || user == "" || !c.UsedBy.Contains(user))
				return Code("N", "Coupon not used by this user.");
			c.ConfirmedBy.Add(user);
			return Code("Y", "Coupon confirmed.");
		}

		static string Time(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss"); }

		string GetEvents(Dictionary<string, string> q)
		{
			string user = Get(q, "userId"), package = Get(q, "appPackage");
			if (user == "" || package == "") return Code("300200", "Missing userId or appPackage.");
			var now = Now;
			var data = events
				.Where(e => e.Package == package && e.Start.ToUniversalTime() <= now && now < e.End.ToUniversalTime() && !e.ConfirmedBy.Contains(user))
				.Select(e => new
				{
					evtId = e.EvtId, evtName = e.EvtName ?? "", evtStartTime = Time(e.Start), evtEndTime = Time(e.End),
					appId = e.AppId ?? e.Package, compList = Rewards(e.CompList),
				}).ToArray();
			return Json(new { code = "310000", desc = "OK", data });
		}

		string ConfirmEvent(Dictionary<string, string> q)
		{
			string user = Get(q, "userId"), package = Get(q, "appPackage"), appId = Get(q, "appId"), id = Get(q, "evtId");
			if (user == "" || package == "" || id == "") return Code("300200", "Missing parameters.");
			var e = events.FirstOrDefault(x => x.Package == package && x.EvtId == id && (appId == "" || (x.AppId ?? x.Package) == appId));
			if (e == null) return Code("300000", "Unknown event.");
			if (!e.ConfirmedBy.Add(user)) return Code("300201", "Event already confirmed for this user.");
			return Code("310000", "OK");
		}

		string LikePage(Dictionary<string, string> q, out int status)
		{
			string key = Get(q, "authKey");
			status = 200;
			if (key == "") { status = 400; return "<html><body>Missing authKey.</body></html>"; }
			string flag = Get(q, "like");
			if (flag == "1" || flag.Equals("true", StringComparison.OrdinalIgnoreCase))
			{
				likes.Add(key);
				return "<html><body>Liked. You can go back to the game.</body></html>";
			}
			string link = "like21gClickView.ctv?authKey=" + WebUtility.UrlEncode(key) + "&amp;like=1";
			return "<html><body><p>Like our page to get a reward.</p><a href=\"" + link + "\">Like</a></body></html>";
		}

		string GetLike(Dictionary<string, string> q, bool confirm)
		{
			string key = Get(q, "authKey");
			if (key == "") return Code("300200", "Missing authKey.");
			if (!likes.Contains(key)) return Code("300202", "Not liked yet.");
			if (confirm && !likeRewards.Add(key)) return Code("300000", "Reward already given.");
			return Code("310000", "OK");
		}

		// ---- standalone: dotnet run --project stubs/BecomeServer -- --port 5123 --data data.json ----

		public static int Main(string[] args)
		{
			int port = 5123;
			string data = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				else if (args[i] == "--data") data = args[i + 1];
				else { Console.Error.WriteLine("usage: --port <port> --data <file.json>"); return 2; }
			}
			using (var server = Start(port))
			{
				if (data != null) server.LoadJson(File.ReadAllText(data));
				Console.WriteLine("Listening on " + server.BaseUrl + " (Ctrl+C to stop)");
				var done = new ManualResetEventSlim();
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
				AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
				done.Wait();
			}
			return 0;
		}
	}
}
