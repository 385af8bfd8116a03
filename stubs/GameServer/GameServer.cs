// Stand-in for the game's server (the host AppManager.Server names): a small HTTP program bound to
// 127.0.0.1 on the port given on its command line, keeping its users in memory. It answers the
// login LoginManager posts (cfuuid=DEVICE, or cfuuid=DEVICE&access_token=TOKEN) with the user's
// JSON (uid, session, fb_id, daily_reward_today, daily_reward_tomorrow, likes,
// purchased_currency): a new device gets a new user, the same device the same user, and a token
// links a Facebook id made from it (a token whose id is linked already logs in as that user). Each
// login opens a new session; the day's first login of a run of days gets that day's reward. A GET
// under /crazyfan/api/ ending in a linked Facebook id (AppManager.UserDataUrl) answers that user's
// JSON; anything else is 404, a login without a device 400. The game never posts a purchase, so a
// currency purchase is on record only by a test's own call (RecordCurrencyPurchase); there is no
// Facebook to ask, so "likes" is false.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public sealed class GameServer
{
	private sealed class User
	{
		public string Id, Session = "", FacebookId = "";
		public DateTime LastDay;
		public int Streak, RewardToday;
		public bool PurchasedCurrency;
	}

	private const string ApiRoot = "/crazyfan/api/";
	private readonly HttpListener m_listener = new HttpListener();
	private readonly List<User> m_users = new List<User>();
	private readonly Dictionary<string, User> m_byDevice = new Dictionary<string, User>();

	public static int Main(string[] args)
	{
		int port;
		if (args.Length != 1 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: GameServer PORT");
			return 1;
		}
		Start(port);
		Console.WriteLine("game server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	// Listens on 127.0.0.1:port and answers in the background until Stop.
	public static GameServer Start(int port)
	{
		GameServer server = new GameServer();
		server.m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.m_listener.Start();
		Task.Run(server.Serve);
		return server;
	}

	public void Stop()
	{
		m_listener.Close();
	}

	public void RecordCurrencyPurchase(string uid)
	{
		lock (m_users) m_users.Find(u => u.Id == uid).PurchasedCurrency = true;
	}

	private async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = await m_listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			int status = 200;
			string body;
			lock (m_users) body = Reply(context.Request, ref status);
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	private string Reply(HttpListenerRequest request, ref int status)
	{
		if (request.HttpMethod == "POST")
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd().Split('&'))
			{
				string[] kv = pair.Split('=', 2);
				if (kv.Length == 2) form[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
			}
			string device, token;
			if (form.TryGetValue("cfuuid", out device) && device.Length > 0)
			{
				form.TryGetValue("access_token", out token);
				return Json(Login(device, string.IsNullOrEmpty(token) ? "" : FacebookIdOf(token)));
			}
			status = 400;
			return "{\"error\":\"no cfuuid\"}";
		}
		string path = request.Url.AbsolutePath;
		if (request.HttpMethod == "GET" && path.StartsWith(ApiRoot))
		{
			User user = m_users.Find(u => u.FacebookId.Length > 0 && path.EndsWith(u.FacebookId));
			if (user != null) return Json(user);
		}
		status = 404;
		return "{\"error\":\"not found\"}";
	}

	private User Login(string device, string facebookId)
	{
		User user = facebookId.Length == 0 ? null : m_users.Find(u => u.FacebookId == facebookId);
		if (user == null && (!m_byDevice.TryGetValue(device, out user) || (facebookId.Length > 0 && user.FacebookId.Length > 0)))
		{
			user = new User { Id = (100001 + m_users.Count).ToString() };
			m_users.Add(user);
		}
		m_byDevice[device] = user;
		if (facebookId.Length > 0) user.FacebookId = facebookId;
		user.Session = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		DateTime today = DateTime.UtcNow.Date;
		user.RewardToday = 0;
		if (user.LastDay != today)
		{
			user.Streak = user.LastDay == today.AddDays(-1) ? user.Streak + 1 : 1;
			user.RewardToday = Reward(user.Streak);
			user.LastDay = today;
		}
		return user;
	}

	// The reward for the nth day of a run of daily logins.
	private static int Reward(int day)
	{
		return 10 * Math.Min(day, 7);
	}

	private static string FacebookIdOf(string token)
	{
		ulong hash = BitConverter.ToUInt64(SHA256.HashData(Encoding.UTF8.GetBytes(token)), 0);
		return (100000000000000UL + hash % 900000000000000UL).ToString();
	}

	private static string Json(User user)
	{
		return JsonSerializer.Serialize(new Dictionary<string, object>
		{
			{ "uid", user.Id }, { "session", user.Session }, { "fb_id", user.FacebookId },
			{ "daily_reward_today", user.RewardToday }, { "daily_reward_tomorrow", Reward(user.Streak + 1) },
			{ "likes", false }, { "purchased_currency", user.PurchasedCurrency },
		});
	}
}
