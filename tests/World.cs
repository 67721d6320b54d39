using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does, against the beta stand-in, and drives it with the player's
/// commands. The stand-ins hold one world, so the tests run one at a time.
/// </summary>
public static class World
{
	public static StringWriter output;
	public static string prefs;

	static World()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		BetaServer.Start(port);
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	/// <summary>A new run of the program; with keepPrefs it finds what the last run saved.</summary>
	public static void Start(bool behindGate = true, bool keepPrefs = false)
	{
		if (!keepPrefs) prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		output = new StringWriter();
		Console.SetOut(output);
		UnityPlayer.LoadScene();
		new GameObject("SBGame").AddComponent<SBGame>();
		Run("wait 0.1");
		if (behindGate)
		{
			SBGame.instance.startGame();
			Run("wait 1");
		}
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands) UnityPlayer.Command(command);
		Assert.Null(UnityPlayer.lastError);
	}

	public static bool Shows(string text)
	{
		return UnityPlayer.Show().Any(line => line.Contains(text));
	}

	/// <summary>The stage point of the first shown node whose line holds text.</summary>
	public static string At(string text)
	{
		string line = UnityPlayer.Show().First(l => l.Contains(text));
		return line.Substring(line.LastIndexOf(' ') + 1).Replace(',', ' ');
	}

	public static void Tap(string text)
	{
		Run("tap " + At(text));
	}

	public static IEnumerable<FNode> Nodes(FNode node)
	{
		yield return node;
		FContainer container = node as FContainer;
		for (int i = 0; container != null && i < container.GetChildCount(); i++)
		{
			foreach (FNode child in Nodes(container.GetChildAt(i))) yield return child;
		}
	}

	public static T Find<T>() where T : FNode
	{
		return Nodes(Futile.stage).OfType<T>().FirstOrDefault();
	}

	public static SBPlayer Player { get { return SBGame.instance.playerInfo.currentPlayer; } }

	/// <summary>On the players page: adds a player and goes on to the menu.</summary>
	public static void NewPlayer()
	{
		Tap("\"New Player\"");
		Run("wait 1");
	}

	/// <summary>From the menu: Play, then a tap on the order card; the emitter drops only what a test drops.</summary>
	public static List<SBIngredientType> StartOrder()
	{
		Tap("PlayButton.png");
		Run("wait 1.5");
		List<SBIngredientType> needed = new List<SBIngredientType>();
		foreach (Match m in Regex.Matches(string.Join("\n", UnityPlayer.Show()), "\"(\\d+) x (\\w+)\""))
		{
			for (int n = int.Parse(m.Groups[1].Value); n > 0; n--) needed.Add(Enum.Parse<SBIngredientType>(m.Groups[2].Value));
		}
		Run("tap 0 0");
		Find<SBIngredientEmitter>().shouldEmit = false;
		Run("wait 1.2");
		return needed;
	}

	/// <summary>Drops each type above the burger, where it stands, and waits until they have landed.</summary>
	public static void Drop(IEnumerable<SBIngredientType> types)
	{
		foreach (SBIngredientType type in types)
		{
			Find<SBIngredientEmitter>().emitIngredientInt((int)type);
			Run("wait 0.4");
		}
		Run("wait 3");
	}

	public static int Count(string outputLine)
	{
		return output.ToString().Split('\n').Count(line => line.TrimEnd() == outputLine);
	}
}
