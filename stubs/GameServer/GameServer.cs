// Stand-in for the game's server: a console program on http://127.0.0.1:PORT/ that keeps its
// accounts in memory and computes each answer from the request it got.
// Start: dotnet run --project stubs/GameServer -- [PORT [VERSION]]   (defaults: 8765 and 1)
// In a test: var s = new GameServer(port, version); s.Start(); ... s.Stop();
// A request is an HTTP POST, form-urlencoded, whose field "data" holds the request JSON
// {"command":..., "session":..., "param":{...}}; the reply is {"code":N,"response":{...}}, where
// code 0 is success and a refusal has a nonzero code and a null response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
	// The codes of the replies, and their names for the console.
	const int Ok = 0;
	const int BadRequest = 1;
	const int NameTaken = 2;
	const int WrongPassword = 3;
	const int WrongVerifyCode = 4;
	const int UnknownSession = 5;
	const int UnknownPet = 6;
	static readonly string[] CodeNames = { "ok", "bad request", "name taken", "wrong user name or password", "wrong verify code", "unknown session", "unknown pet" };

	static readonly int[] HeroIds = { 101, 102, 103 };

	class Hero
	{
		public int id;
		public int level = 1;
		public int figure = 1;
	}

	class Account
	{
		public string password;
		public int coin;
		public int max_score;
		public readonly List<Hero> heros = new List<Hero>();

		public Account()
		{
			foreach (int id in HeroIds)
			{
				heros.Add(new Hero { id = id });
			}
		}
	}

	readonly int port;
	readonly int version;
	readonly object gate = new object();
	readonly Random random = new Random();
	readonly Dictionary<string, Account> accountsByName = new Dictionary<string, Account>();
	readonly Dictionary<string, Account> accountsByMobile = new Dictionary<string, Account>();
	readonly Dictionary<string, string> verifyCodes = new Dictionary<string, string>();
	readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
	HttpListener listener;
	Thread listenThread;

	// version is the server's current build: a client below it is told to update.
	public GameServer(int port, int version)
	{
		this.port = port;
		this.version = version;
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
		int version = args.Length > 1 ? int.Parse(args[1]) : 1;
		new GameServer(port, version).Start();
		Console.WriteLine("game server on http://127.0.0.1:" + port + "/, version " + version);
		// Not Console.ReadLine: started in the background there is no input, and it must stay up.
		Thread.Sleep(Timeout.Infinite);
	}

	// Listens from now on; throws if the port is taken.
	public void Start()
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		listenThread = new Thread(Listen) { IsBackground = true };
		listenThread.Start();
	}

	public void Stop()
	{
		listener.Close();
		listenThread.Join();
	}

	void Listen()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Serve(context));
		}
	}

	void Serve(HttpListenerContext context)
	{
		string body;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
		{
			body = reader.ReadToEnd();
		}
		byte[] reply = Encoding.UTF8.GetBytes(Answer(FormField(body, "data")));
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.ContentLength64 = reply.Length;
		context.Response.OutputStream.Write(reply, 0, reply.Length);
		context.Response.Close();
	}

	// The value of one field of a form-urlencoded body, or null.
	static string FormField(string body, string name)
	{
		foreach (string pair in body.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq >= 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == name)
			{
				return WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}
		return null;
	}

	string Answer(string data)
	{
		string command = null;
		object response = null;
		int code;
		lock (gate)
		{
			try
			{
				JObject request = JObject.Parse(data ?? string.Empty);
				command = (string)request["command"];
				JObject param = request["param"] as JObject ?? new JObject();
				code = Run(command, (string)request["session"], param, out response);
			}
			catch (Exception e) when (e is JsonException || e is ArgumentException || e is FormatException || e is OverflowException)
			{
				// Not JSON, or a field of the wrong kind.
				code = BadRequest;
			}
			Console.WriteLine((command ?? "(no command)") + " -> " + code + " (" + CodeNames[code] + ")");
		}
		return JsonConvert.SerializeObject(new { code = code, response = code == Ok ? response : null });
	}

	int Run(string command, string session, JObject param, out object response)
	{
		response = new JObject();
		string username = (string)param["username"];
		string mobile = (string)param["mobile"];
		Account account;
		switch (command)
		{
			case "check_update":
				response = new { need_update = Int(param, "version") < version };
				return Ok;
			case "register":
				if (string.IsNullOrEmpty(username))
				{
					return BadRequest;
				}
				if (accountsByName.ContainsKey(username))
				{
					return NameTaken;
				}
				accountsByName[username] = new Account { password = (string)param["password"] };
				return Ok;
			case "login":
				if (username == null || !accountsByName.TryGetValue(username, out account) || account.password != (string)param["password"])
				{
					return WrongPassword;
				}
				response = new { session = NewSession(account) };
				return Ok;
			case "get_verify_code":
				if (string.IsNullOrEmpty(mobile))
				{
					return BadRequest;
				}
				// Stands in for the text message.
				verifyCodes[mobile] = random.Next(10000).ToString("D4");
				Console.WriteLine("verify code for " + mobile + ": " + verifyCodes[mobile]);
				return Ok;
			case "login_by_mobile":
				string verifyCode;
				if (mobile == null || !verifyCodes.TryGetValue(mobile, out verifyCode) || verifyCode != (string)param["verify_code"])
				{
					return WrongVerifyCode;
				}
				// A code serves once; the first login makes the account.
				verifyCodes.Remove(mobile);
				if (!accountsByMobile.TryGetValue(mobile, out account))
				{
					account = new Account();
					accountsByMobile[mobile] = account;
				}
				response = new { session = NewSession(account) };
				return Ok;
			case "get_main_data":
			case "add_coin":
			case "set_max_score":
			case "set_pet_figure":
			case "upgrade_pet_level":
				if (session == null || !sessions.TryGetValue(session, out account))
				{
					return UnknownSession;
				}
				return RunForAccount(command, account, param, ref response);
			default:
				return BadRequest;
		}
	}

	int RunForAccount(string command, Account account, JObject param, ref object response)
	{
		switch (command)
		{
			case "get_main_data":
				response = new { coin = account.coin, max_score = account.max_score, heros = account.heros };
				return Ok;
			case "add_coin":
				account.coin += Int(param, "value");
				return Ok;
			case "set_max_score":
				account.max_score = Int(param, "value");
				return Ok;
		}
		Hero hero = account.heros.Find(h => h.id == Int(param, "pet_id"));
		if (hero == null)
		{
			return UnknownPet;
		}
		if (command == "set_pet_figure")
		{
			hero.figure = Int(param, "figure");
		}
		else
		{
			hero.level++;
		}
		return Ok;
	}

	string NewSession(Account account)
	{
		string session = Guid.NewGuid().ToString("N");
		sessions[session] = account;
		return session;
	}

	// An absent field counts as 0.
	static int Int(JObject param, string name)
	{
		JToken token = param[name];
		return token == null || token.Type == JTokenType.Null ? 0 : (int)token;
	}
}
