// Stand-in for the Unity player: it adds SBGame to a GameObject as the scene would, runs frames at
// 60 a second in real time, and hands each line of standard input to UnityPlayer.Command; the end
// of input quits.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Player
{
	public static void Main()
	{
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		UnityPlayer.realTime = true;
		UnityPlayer.LoadScene();
		new GameObject("SBGame").AddComponent<SBGame>();
		UnityPlayer.Frame();
		while (true)
		{
			string command;
			if (!lines.TryTake(out command)) UnityPlayer.Frame();
			else if (!UnityPlayer.Command(command)) break;
		}
	}
}
