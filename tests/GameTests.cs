/*
 * Plays the game through Example's text commands and checks the printed screens, then checks
 * Game's scoring, face and turn rules directly. Each test builds its own Example, whose
 * constructor clears the scene, while this class's constructor resets Game's static state; the
 * tests share that state, so parallel runs are turned off for the assembly. The helpers read the
 * dice line of a screen, run comma-separated commands, and press a button by its text using the
 * number shown on the screen just printed. Seeds and Turn fix the faces where a test needs known
 * dice.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of ../shared/jobs.md, played through the example as a player would, then the rules they
// rest on.
public class GameTests
{
	public GameTests()
	{
		// Game is static: its state is set back, so each test starts a new game.
		Game.playerNames = new List<string>();
		// ClearPoints also sets the current player back to the first one.
		Game.ClearPoints();
		Game.numberOfThrows = 0;
		Game.cameraZoomedIn = false;
		Game.roundReset = false;
		Game.HideDiceFace();
	}

	private static string[] Dice(string screen)
	{
		// Takes the first line without its prefix and gives one entry per die: "dice: 4 red, 2,
		// ..." gives "4 red", "2", and so on.
		return screen.Split('\n')[0].Substring("dice: ".Length).Split(", ");
	}

	// Runs the commands, separated by commas, and gives the last screen.
	private static string Play(Example example, string commands)
	{
		string screen = null;
		// Each command runs in full, settle included, before the next one starts.
		foreach(string command in commands.Split(',')) screen = example.Run(command);
		return screen;
	}

	private static string Click(Example example, string screen, string text)
	{
		string button = screen.Split('\n').First(line => line.StartsWith("button ") && line.EndsWith(": " + text));
		// Splitting "button 3: --" on space and colon gives "button", "3", "", "--", so entry 1 is
		// the number.
		return example.Run("click " + button.Split(' ', ':')[1]);
	}

	private static void TurnAll(Example example, int face)
	{
		// Sets the faces directly after a throw, so the sheet then scores a known hand.
		foreach(Dice0 dice in example.dices) Example.Turn(dice, face);
	}

	[Fact]
	public void StartPlaysTakeDiceSoundAndShowsWhoseTurn()
	{
		string screen = new Example(new[] {"Ann", "Bob"}).Screen();
		Assert.Contains("played: takeDices", screen);
		// The appended newline lets "label: Ann" match even as the last line, while "Ann: ..."
		// labels don't match.
		Assert.Contains("label: Ann\n", screen + "\n");
	}

	[Fact]
	public void TappingTheCupBeginsTheRoundThenThrows()
	{
		Example example = new Example(new string[0]);
		Assert.Contains("label: Player 1: 3 throws left", example.Run("tap cup"));
		string screen = example.Run("tap cup");
		Assert.Contains("played: throwNew2, rollDices", screen);
		// The zoom comes a second after the throw, during the settle, so it ends the played list.
		Assert.Contains(", CamZoomIn\n", screen);
		Assert.Contains("camera: zoomed in", screen);
		Assert.Contains("label: Player 1: 2 throws left", screen);
		Assert.Contains("button 1: Hide\nbutton 2: Points", screen);
		Assert.True(example.cup.showTakeDicesGUI);
	}

	[Fact]
	public void TappingADieLocksItUntilTappedAgain()
	{
		Example example = new Example(new[] {"--seed", "1"});
		example.Run("tap cup");
		string face = Dice(example.Run("tap cup"))[1];
		string screen = example.Run("tap 2");
		Assert.Equal(face + " red", Dice(screen)[1]);
		Assert.Contains("label: " + face + "\n", screen);
		// A new throw leaves the locked die's face and colour as they were.
		Assert.Equal(face + " red", Dice(example.Run("tap cup"))[1]);
		Assert.Equal(face, Dice(example.Run("tap 2"))[1]);
	}

	[Fact]
	public void WithoutLockingATapOnlyShowsTheFace()
	{
		Example example = new Example(new[] {"--no-lock"});
		string screen = Play(example, "tap cup,tap cup,tap 1");
		// The tap puts the die's face into the face text without locking the die.
		Assert.Equal(Dice(screen)[0], Game.GetDicesText());
		Assert.False(example.dices[0].IsLocked());
	}

	[Fact]
	public void TappingTheCupAgainZoomsOutAndThrowsAgain()
	{
		Example example = new Example(new string[0]);
		string screen = Play(example, "tap cup,tap cup,tap cup");
		// The third tap plays the zoom backwards and then throws again.
		Assert.Contains("played: takeDices, CamZoomIn (backwards), throwNew2", screen);
		Assert.Contains("label: Player 1: 1 throws left", screen);
	}

	/// <summary>
	/// A first shake, a still wait of the given seconds, then a second shake: after 1.1 s the
	/// second shake throws and after 0.5 s it does not; with --no-shake it never throws. "Ann" is
	/// only a name, so the default settings apply.
	/// </summary>
	[Theory]
	[InlineData("Ann", 1.1f, true)]
	[InlineData("Ann", 0.5f, false)]
	[InlineData("--no-shake", 1.1f, false)]
	public void AShakeThrowsOnceAfterASecondOfStillness(string setting, float still, bool throws)
	{
		Example example = new Example(new[] {setting});
		example.Run("shake");
		example.Run("wait " + still.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.Equal(throws, example.Run("shake").Contains("throwNew2"));
	}

	[Fact]
	public void TheButtonHidesAndShowsTheDice()
	{
		Example example = new Example(new string[0]);
		string screen = Play(example, "tap cup,tap cup,click 1");
		Assert.All(Dice(screen), dice => Assert.EndsWith(" hidden", dice));
		// Once the dice are hidden, the same button reads Show and brings them back.
		Assert.DoesNotContain("hidden", Click(example, screen, "Show"));
	}

	[Fact]
	public void TheSheetRecordsOrCrossesOutAndPassesTheTurn()
	{
		Example example = new Example(new[] {"Ann", "Bob"});
		Play(example, "tap cup,tap cup");
		// Five 2s: Twos is worth 10 and Ones nothing, which shows as "--".
		TurnAll(example, 2);
		string screen = example.Run("click 2");
		Assert.Contains("button 2: Close\nlabel: Ones\nbutton 3: --\nlabel: Twos\nbutton 4: 10", screen);
		// A second click on button 2 closes the sheet.
		Assert.DoesNotContain("label: Ones", example.Run("click 2"));
		// Scoring Twos records 10 for Ann and passes the turn to Bob with three throws.
		screen = Click(example, example.Run("click 2"), "10");
		Assert.Equal(10, Game.GetPlayerPoints(0, 2));
		Assert.Contains("label: Bob: 3 throws left", screen);
		example.Run("tap cup");
		TurnAll(example, 2);
		// Pressing "--" crosses out Ones as -1, and the turn wraps back to Ann.
		Click(example, example.Run("click 2"), "--");
		Assert.Equal(-1, Game.GetPlayerPoints(1, 1));
		Assert.Equal("Ann", Game.GetPlayerName());
	}

	[Theory]
	[InlineData("tap cup", "Ones")]
	[InlineData("tap 1,tap 2,tap 3,tap 4,tap 5,tap cup", "Close")]
	public void TheSheetOpensWithNoThrowLeftOrAllDiceLocked(string taps, string shown)
	{
		Example example = new Example(new string[0]);
		// Three cup taps leave one throw; the data then either uses it or locks all five dice and
		// taps; both must open the sheet without its Points button.
		string screen = Play(example, "tap cup,tap cup,tap cup," + taps);
		Assert.Contains("label: Ones", screen);
		Assert.Contains(shown, screen);
		Assert.DoesNotContain("Points", screen);
	}

	[Theory]
	[InlineData(3, 98, 35)]
	[InlineData(2, 62, 0)]
	public void TheEndTableShowsEachPlayersPointsAndRestarts(int threes, int total, int bonus)
	{
		Example example = new Example(new[] {"Ann", "Bob"});
		// Ann gets Ones worth threes, 3 of each other upper face, and a crossed-out lower section:
		// with threes 3, the upper sum is 63, the bonus 35 and the total 98; with threes 2, the
		// upper sum is 62, the bonus 0 and the total 62.
		for(int type = 1; type <= 13; type++) Game.AddGamePoints(type, type <= 6 ? (type == 1 ? threes : 3) * type : -1);
		Game.NextPlayer();
		// Bob keeps only Chance open, so five 2s score 10 there and end the game.
		for(int type = 1; type <= 12; type++) Game.AddGamePoints(type, -1);
		Play(example, "tap cup,tap cup");
		TurnAll(example, 2);
		string screen = Click(example, example.Run("click 2"), "10");
		Assert.Contains("label: Ann\nlabel: Total: " + total + "\n", screen);
		Assert.Contains("label: Bonus:\nlabel: " + bonus + "\n", screen);
		Assert.Contains("label: Bob\nlabel: Total: 10\n", Click(example, screen, "Next"));
		// Restart throws again and clears every sheet.
		Assert.Contains("throwNew2", Click(example, screen, "Restart"));
		Assert.False(Game.GameEndReached());
		Assert.Equal(0, Game.GetPlayerPointsAbove(0));
	}

	[Theory]
	[InlineData("tap cup,tap cup")]
	[InlineData("tap 1,tap 2,tap 3,tap 4,tap 5")]
	public void ClassicModeHasNoSheetAndBeginsANewRound(string taps)
	{
		Example example = new Example(new[] {"--classic"});
		// In classic mode the label carries no player name.
		Assert.Contains("label: 3 throws left", example.Run("tap cup"));
		example.Run("tap cup");
		// Either the last two throws or locking all five dice; neither opens the sheet, and the
		// next cup tap starts a new round with two throws left and every die unlocked.
		string screen = Play(example, taps);
		Assert.DoesNotContain("Ones", screen);
		Assert.DoesNotContain("Points", screen);
		screen = example.Run("tap cup");
		Assert.Contains("throwNew2", screen);
		Assert.Contains("label: 2 throws left", screen);
		Assert.DoesNotContain("red", screen);
		Assert.DoesNotContain(example.dices, dice => dice.rigidbody.freezeRotation);
	}

	[Fact]
	public void WithoutZoomOnlyTheFirstZoomPlays()
	{
		Example example = new Example(new[] {"--no-zoom"});
		example.Run("tap cup");
		// Only the first throw zooms in; later throws keep the camera as it is.
		Assert.Contains("CamZoomIn", example.Run("tap cup"));
		Assert.DoesNotContain("CamZoomIn", example.Run("tap cup"));
	}

	/// <summary>
	/// Types 1 to 6 score face times count (44412 gives 12 for type 4). Types 7 and 8 score the sum
	/// of all dice when three or four faces match (33345 gives 18). Types 9 to 12 score 25, 30, 40
	/// and 50. Type 13 scores the sum, and type 14 scores 0.
	/// </summary>
	[Theory]
	[InlineData("44412", 4, 12)]
	[InlineData("33345", 7, 18)]
	[InlineData("33345", 8, 0)]
	[InlineData("33335", 8, 17)]
	[InlineData("22333", 9, 25)]
	[InlineData("11111", 9, 0)]
	[InlineData("12346", 10, 30)]
	[InlineData("12356", 10, 0)]
	[InlineData("12346", 11, 0)]
	[InlineData("23456", 11, 40)]
	[InlineData("11111", 12, 50)]
	[InlineData("11112", 12, 0)]
	[InlineData("12345", 13, 15)]
	[InlineData("12345", 14, 0)]
	public void EachCategoryScoresByItsRule(string faces, int type, int points)
	{
		Example example = new Example(new string[0]);
		// Subtracting '0' turns a digit character into its face number.
		for(int i = 0; i < 5; i++) Example.Turn(example.dices[i], faces[i] - '0');
		Assert.Equal(points, example.cup.GetButtonPointsOfType(type));
	}

	/// <summary>
	/// Only the y parts are set. The face is 1, 2 or 3 for up, right or forward pointing up, and 6,
	/// 5 or 4 for them pointing down. Ties go to the later axis in the order right, up, forward:
	/// (0.5, -0.5, 0.1) gives 6.
	/// </summary>
	[Theory]
	[InlineData(0.1f, -0.95f, 0.3f, 6)]
	[InlineData(0.2f, 0.9f, 0.1f, 1)]
	[InlineData(0.9f, 0.1f, 0.2f, 2)]
	[InlineData(-0.9f, 0.1f, 0.2f, 5)]
	[InlineData(0.1f, 0.2f, 0.9f, 3)]
	[InlineData(0.1f, 0.2f, -0.9f, 4)]
	[InlineData(0.5f, -0.5f, 0.1f, 6)]
	[InlineData(0.1f, 0.6f, -0.6f, 4)]
	[InlineData(0.6f, 0.1f, 0.6f, 3)]
	public void TheFaceUpIsTheAxisClosestToUpAndLaterAxesWinTies(float right, float up, float forward, int face)
	{
		Dice0 dice = new Example(new string[0]).dices[0];
		dice.transform.right = new Vector3(0, right, 0);
		dice.transform.up = new Vector3(0, up, 0);
		dice.transform.forward = new Vector3(0, forward, 0);
		Assert.Equal(face, dice.DiceFace());
	}

	[Fact]
	public void SumsCountScoredCategoriesOnly()
	{
		Game.playerNames.Add("Ann");
		Game.AddGamePoints(1, -1);
		Game.AddGamePoints(2, 4);
		Game.AddGamePoints(6, 30);
		Game.AddGamePoints(7, -1);
		Game.AddGamePoints(13, 20);
		// The crossed-out categories add nothing: 4 + 30 = 34 above and 20 below.
		Assert.Equal(34, Game.GetGamePointsAbove());
		Assert.Equal(20, Game.GetGamePointsDown());
	}

	[Fact]
	public void TheGameEndsWhenNoCategoryOfAnyPlayerIsOpenAndTurnsWrap()
	{
		Game.playerNames.AddRange(new[] {"Ann", "Bob", "Cy"});
		for(int player = 0; player < 3; player++)
		{
			Assert.False(Game.GameEndReached());
			for(int type = 1; type <= 13; type++) Game.AddGamePoints(type, -1);
			// After the third player, NextPlayer wraps back to Ann, and only then is no category
			// of any player open.
			Game.NextPlayer();
		}
		Assert.True(Game.GameEndReached());
		Assert.Equal("Ann", Game.GetPlayerName());
	}
}
