using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the server stand-in on a free loopback port, keeps PlayerPrefs in a folder of its
/// own, and drives the scenes that example/ builds, frame by frame, as a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameServer server;
	bool serverUp;
	protected readonly List<string> log = new List<string>();
	readonly string data = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		UnityEngine.Debug.console = false;
		Application.logMessageReceived += Log;
		StartServer(1);
		Restart();
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Log;
		StopServer();
		Engine.Reset();
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}

	void Log(string condition, string stackTrace, LogType type)
	{
		log.Add(condition);
	}

	protected void StartServer(int version)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Scenes.ServerPort = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer(Scenes.ServerPort, version);
		server.Start();
		serverUp = true;
	}

	protected void StopServer()
	{
		if (serverUp) server.Stop();
		serverUp = false;
	}

	/// <summary>A new start of the program: nothing is kept but PlayerPrefs.</summary>
	protected void Restart(int version = 1)
	{
		Engine.Reset();
		Application.persistentDataPath = data;
		Scenes.Version = version;
		Scenes.Register();
	}

	/// <summary>Starts at [StartScene]: the version check, then the intro.</summary>
	protected void Boot(int version = 1)
	{
		Restart(version);
		SceneManager.LoadScene("[StartScene]");
		Wait(0.1f);
	}

	/// <summary>Boots, and logs in as a guest unless a cached session did.</summary>
	protected void Guest()
	{
		Boot();
		if (Shown("Canvas/Panel Login")) Click("btnGuestLogin");
		Wait(0.1f);
		Assert.True(Shown("Canvas/Panel Main"));
	}

	/// <summary>Starts a run from the main panel; rates, when given, are the stage pieces' rates.</summary>
	protected Game_Manager Play(params float[] rates)
	{
		Guest();
		Click("btnStart");
		Until(() => Game_Manager.Instance);
		for (int i = 0; i < rates.Length; i++)
		{
			StageRateBean rate = UnityEngine.Object.FindObjectOfType<StageRateController>().rateList[i];
			rate.mRate = rate.cRate = rates[i];
		}
		Wait(0.1f);
		return Game_Manager.Instance;
	}

	protected static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	protected static void Until(Func<bool> done, float seconds = 5)
	{
		for (float t = 0; t < seconds && !done(); t += Engine.frameStep) Engine.Frame();
		Assert.True(done());
	}

	protected static void Click(string name)
	{
		Assert.Null(Host.Click(name));
	}

	protected static void Type(string name, string text)
	{
		Assert.Null(Host.Type(name, text));
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	protected static GameObject[] Runners()
	{
		return UnityEngine.Object.FindObjectsOfType<Player_Move>().Where(p => p.status != PlayerMoveStatus.Die).Select(p => p.gameObject).ToArray();
	}

	protected static GameObject Hero()
	{
		return Runners().Single(r => r.GetComponent<Player_Move>().mCharacter == PlayerType.Hero);
	}

	/// <summary>An item from the game's pool, at the runner, in the runner's lane only when lane is set.</summary>
	protected static GameObject Spawn(GameObject prefab, GameObject at, bool lane = false)
	{
		// Items are 4 deep; the hero runs at z -0.9, the followers from z -0.72 on.
		Vector3 p = at.transform.position;
		return ObjectPoolMgr.Instance.AllocObject(prefab, new Vector3(p.x, p.y, lane ? p.z - 2.05f : p.z), Quaternion.identity);
	}

	protected static ObjectHolder Items
	{
		get { return ObjectHolder.Instance; }
	}

	/// <summary>A request through the game's Network, as the scripts send them; the reply's code.</summary>
	protected static int Send(RequestBody request)
	{
		int code = -1;
		Network.Instance.Request(request, (data, c, obj) => code = c);
		Wait(0.1f);
		return code;
	}
}
