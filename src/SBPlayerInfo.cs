/*
 * Holds the list of players and which one is current. The constructor reads every player from
 * PlayerPrefs once, and changes to any SBPlayer stay in memory until savePlayerInfo writes the
 * whole list back. A player's index in the list is also its key, so loading and saving must keep
 * the same order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved players, kept in PlayerPrefs under "numPlayers" and "player<i>_<field>".
/// </summary>
public class SBPlayerInfo {
	public List<SBPlayer> players = new List<SBPlayer>();
	/// <summary>
	/// This indexes players, so currentPlayer throws ArgumentOutOfRangeException while the list is
	/// empty or the index is past its end.
	/// </summary>
	public int currentPlayerInt = 0;

	public SBPlayerInfo() {
		// On a first run the key is absent, so GetInt gives 0, the loop never runs and the list
		// starts empty.
		int numPlayers = PlayerPrefs.GetInt("numPlayers");
		for(int i = 0; i < numPlayers; i++) {
			string key = "player" + i + "_";
			SBPlayer player = new SBPlayer(PlayerPrefs.GetString(key + "name"));
			player.score = PlayerPrefs.GetFloat(key + "score");
			// PlayerPrefs holds only ints, floats and strings, so the long playTime goes through
			// an int here and is cast down on save.
			player.playTime = PlayerPrefs.GetInt(key + "playTime");
			player.burgersServed = PlayerPrefs.GetInt(key + "burgersServed");
			player.avgTip = PlayerPrefs.GetFloat(key + "avgTip");
			player.bestBurger = PlayerPrefs.GetFloat(key + "bestBurger");
			player.bestOrder = PlayerPrefs.GetInt(key + "bestOrder");
			player.orderNumber = PlayerPrefs.GetInt(key + "orderNumber");
			player.soundEnabled = PlayerPrefs.GetInt(key + "soundEnabled");
			player.musicEnabled = PlayerPrefs.GetInt(key + "musicEnabled");
			player.touchEnabled = PlayerPrefs.GetInt(key + "touchEnabled");
			player.sensitivity = PlayerPrefs.GetFloat(key + "sensitivity");
			// The whole achievements bitmask is kept as one int.
			player.achievements.earned = PlayerPrefs.GetInt(key + "achievements");
			players.Add(player);
		}
	}

	public SBPlayer currentPlayer {
		get { return players[currentPlayerInt]; }
	}

	public void savePlayerInfo() {
		// The count is written first. Entries left over from an earlier, longer list stay in
		// PlayerPrefs, but they are never read, because loading stops at numPlayers.
		PlayerPrefs.SetInt("numPlayers", players.Count);
		for(int i = 0; i < players.Count; i++) {
			string key = "player" + i + "_";
			SBPlayer player = players[i];
			PlayerPrefs.SetString(key + "name", player.name);
			PlayerPrefs.SetFloat(key + "score", player.score);
			PlayerPrefs.SetInt(key + "playTime", (int)player.playTime);
			PlayerPrefs.SetInt(key + "burgersServed", player.burgersServed);
			PlayerPrefs.SetFloat(key + "avgTip", player.avgTip);
			PlayerPrefs.SetFloat(key + "bestBurger", player.bestBurger);
			PlayerPrefs.SetInt(key + "bestOrder", player.bestOrder);
			PlayerPrefs.SetInt(key + "orderNumber", player.orderNumber);
			PlayerPrefs.SetInt(key + "soundEnabled", player.soundEnabled);
			PlayerPrefs.SetInt(key + "musicEnabled", player.musicEnabled);
			PlayerPrefs.SetInt(key + "touchEnabled", player.touchEnabled);
			PlayerPrefs.SetFloat(key + "sensitivity", player.sensitivity);
			PlayerPrefs.SetInt(key + "achievements", player.achievements.earned);
		}
	}
}
