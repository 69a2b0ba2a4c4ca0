/*
 * Keeps, as static state, the settings, the player names, a score sheet per player, the current
 * player and the round's throw count and lock counter. Score sheets grow on demand: PointsOf adds
 * empty 14-slot arrays up to the asked player, and the sums and the end check read slots 1 to 13.
 * The dice are looked up in the scene on each call, so the counts and the bulk actions cover every
 * Dice0 present. ResetRound sets the throws, colours, locks and counter back together and raises
 * roundReset.
 */
using UnityEngine;
using System.Collections.Generic;

// The game's settings, players, points and dice, shared by the cup, the dice and the overlay.
public static class Game
{
	//settings, set by the start
	public static bool classicMode = false;
	public static bool rollOnShake = true;
	public static bool hideAllowed = true;
	public static bool lockAllowed = true;
	public static bool cameraZoom = true;
	/// <summary>
	/// Turn order follows this list; currentPlayer is an index into it.
	/// </summary>
	public static List<string> playerNames = new List<string>();
	
	//state of the round
	public static int numberOfThrows = 0;
	public static bool cameraZoomedIn = false;
	/// <summary>
	/// Set true by ResetRound; nothing in this class sets it back.
	/// </summary>
	public static bool roundReset = false;
	
	//texts
	public static string hideText = "Hide";
	public static string showText = "Show";
	public static string blockButtonTextOpen = "Points";
	public static string blockButtonTextClose = "Close";
	public static string restartText = "Restart";
	public static string nextPlayerText = "Next";
	public static string pointsTotalText = "Total: ";
	public static string pointsAboveText = "Upper";
	public static string pointsDownText = "Lower";
	public static string throwsCountText = "%s throws left";
	/// <summary>
	/// Entry type-1 names category type, for example type 7 gives "Three of a kind".
	/// </summary>
	private static string[] pointNames = {"Ones", "Twos", "Threes", "Fours", "Fives", "Sixes", "Three of a kind",
		"Four of a kind", "Full house", "Small straight", "Long straight", "Yacht", "Chance"};
	
	private static int currentPlayer = 0;
	// Per player, index 1–13 is a category: 0 open, more than 0 scored, -1 crossed out.
	private static List<int[]> points = new List<int[]>();
	/// <summary>
	/// Set to 5 by ResetRound and changed by one per Decrease or Increase call; AllDicesLocked is
	/// true at 0.
	/// </summary>
	private static int diceType0 = 5;
	/// <summary>
	/// The face shown as text, or empty when no face is shown.
	/// </summary>
	private static string dicesText = string.Empty;
	
	public static string GetPointName(int type)
	{
		return pointNames[type - 1];
	}
	
	public static float PixelFromDp(float dp)
	{
		// At 160 dpi one dp is one pixel; at 320 dpi, 10 dp give 20 pixels.
		return dp * Screen.dpi / 160;
	}
	
	public static int GetPlayerSize()
	{
		return playerNames.Count;
	}
	
	public static string GetPlayerName()
	{
		return GetPlayerName(currentPlayer);
	}
	
	public static string GetPlayerName(int player)
	{
		return playerNames[player];
	}
	
	public static void NextPlayer()
	{
		// Wraps around: with three players, player 2 is followed by player 0.
		currentPlayer = (currentPlayer + 1) % GetPlayerSize();
	}
	
	/// <summary>
	/// Adds empty sheets up to player, so reading a new player gives zeros instead of an error;
	/// with one sheet, asking for player 2 adds two sheets.
	/// </summary>
	private static int[] PointsOf(int player)
	{
		while(points.Count <= player) points.Add(new int[14]);
		return points[player];
	}
	
	// Sums the scored categories from first to last; crossed out ones count nothing.
	private static int SumPoints(int player, int first, int last)
	{
		int sum = 0;
		// Max with 0 turns a crossed-out -1 into nothing.
		for(int i = first; i <= last; i++) sum += System.Math.Max(PointsOf(player)[i], 0);
		return sum;
	}
	
	public static void AddGamePoints(int type, int nPoints)
	{
		// Overwrites the slot; -1 crosses the category out.
		PointsOf(currentPlayer)[type] = nPoints;
	}
	
	public static int GetGamePoints(int type)
	{
		return GetPlayerPoints(currentPlayer, type);
	}
	
	public static int GetGamePointsAbove()
	{
		return GetPlayerPointsAbove(currentPlayer);
	}
	
	public static int GetGamePointsDown()
	{
		return GetPlayerPointsDown(currentPlayer);
	}
	
	public static int GetPlayerPoints(int player, int type)
	{
		return PointsOf(player)[type];
	}
	
	public static int GetPlayerPointsAbove(int player)
	{
		return SumPoints(player, 1, 6);
	}
	
	public static int GetPlayerPointsDown(int player)
	{
		return SumPoints(player, 7, 13);
	}
	
	public static bool GameEndReached()
	{
		for(int player = 0; player < GetPlayerSize(); player++)
		{
			for(int i = 1; i < 14; i++)
			{
				// Any open slot of any player means the game goes on; with no players, the game
				// counts as ended.
				if(PointsOf(player)[i] == 0) return false;
			}
		}
		return true;
	}
	
	public static void ClearPoints()
	{
		// The sheets come back empty on their next access through PointsOf.
		points.Clear();
		currentPlayer = 0;
	}
	
	private static Dice0[] GetDices()
	{
		return Object.FindObjectsOfType<Dice0>();
	}
	
	public static int GetFaceCount(int face)
	{
		int count = 0;
		foreach(Dice0 dice in GetDices())
		{
			if(dice.DiceFace() == face) count++;
		}
		return count;
	}
	
	public static void DecreaseDiceType0()
	{
		diceType0--;
	}
	
	public static void IncreaseDiceType0()
	{
		diceType0++;
	}
	
	public static bool AllDicesLocked()
	{
		return diceType0 == 0;
	}
	
	public static void HideDices()
	{
		foreach(Dice0 dice in GetDices()) dice.Hide();
	}
	
	public static void ShowDices()
	{
		foreach(Dice0 dice in GetDices()) dice.Show();
	}
	
	public static void EnableDiceTouch()
	{
		foreach(Dice0 dice in GetDices()) dice.EnableTouch();
	}
	
	public static void ShowDiceFace(int face)
	{
		// Concatenation turns the face into text, so 4 becomes "4".
		dicesText = string.Empty + face;
	}
	
	public static void HideDiceFace()
	{
		dicesText = string.Empty;
	}
	
	public static string GetDicesText()
	{
		return dicesText;
	}
	
	public static void DecreaseNumberOfThrows()
	{
		numberOfThrows--;
	}
	
	// The throw is taken back for a new one: the dice can't be locked until the next zoom in.
	public static void ResetThrow()
	{
		foreach(Dice0 dice in GetDices()) dice.DisableTouch();
	}
	
	public static void ResetRound()
	{
		// Three throws, with every die unlocked, shown, uncoloured and untouchable until touch is
		// enabled again.
		numberOfThrows = 3;
		foreach(Dice0 dice in GetDices())
		{
			// Sets the body's colour back from the die's own color field, which undoes a lock
			// colour.
			dice.transform.Find("Wuerfel").renderer.material.color = dice.color;
			dice.rigidbody.freezeRotation = false;
			dice.isLocked = false;
			dice.Show();
			dice.DisableTouch();
		}
		diceType0 = 5;
		roundReset = true;
	}
}
