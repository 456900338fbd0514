/*
 * Plays whole runs of the game through Host under xunit and checks the printed screen and the
 * captured console output. Each test instance sends Console to its own StringWriter, so that the
 * ad:, sound:, store: and error: lines can be searched, and it keeps prefs in a temporary file
 * that Dispose deletes. Start restarts the engine on that file before running its commands, Do
 * runs more commands on the game already running, and Line, Keys and TileLetters cut parts out of
 * Host.Screen's text. The engine and the stubs keep static state, so the attribute below runs the
 * tests one after another.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnibillDemo;
using Xunit;

// The engine stand-in is static: one game at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, then the rules and branches the jobs rest on. Each plays the
/// game as the example joins it, from empty prefs, through its typed commands.
/// </summary>
public class JobTests : IDisposable {
	/// <summary>
	/// Collects the output of every Start in the test, so counts and Single checks cover the whole
	/// test, not just the last run.
	/// </summary>
	readonly StringWriter output = new StringWriter ();
	/// <summary>
	/// GetTempFileName creates an empty file, so the first PlayerPrefs.Open finds no values; a
	/// later Start in the same test reopens it and sees what was saved.
	/// </summary>
	readonly string prefs = Path.GetTempFileName ();

	public JobTests () {
		Console.SetOut (output);
	}

	public void Dispose () {
		File.Delete (prefs);
	}

	string Start (params string[] commands) {
		Host.Start (prefs);
		return Do (commands);
	}

	/// <summary>
	/// With no commands it only returns the current screen; otherwise it returns the screen after
	/// the last command's frames.
	/// </summary>
	static string Do (params string[] commands) {
		foreach (string command in commands) {
			Host.Do (command);
		}
		return Host.Screen ();
	}

	static SongsStruct Song {
		get { return ReadDataXml.Instance.songs[ReadDataXml.Instance.getRandomLevel ()]; }
	}

	/// <summary>
	/// Gives the text after the prefix on the first line that starts with it, leading space
	/// included: "buttons: play" gives " play"; First throws if no line matches.
	/// </summary>
	static string Line (string screen, string start) {
		return screen.Split ('\n').First (l => l.StartsWith (start)).Substring (start.Length);
	}

	/// <summary>
	/// The keys on the screen, each "N LETTER PLACE", in key order.
	/// </summary>
	static string[] Keys (string screen) {
		// For " 0 A keyboard | 1 B tile 3 |" this gives "0 A keyboard" and "1 B tile 3".
		return Line (screen, "keys:").Split ('|', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
	}

	static string TileLetters (string screen) {
		// " _ _ _   _ _ _ _" becomes "_______"; once the level is solved, the result is the
		// answer's letters without spaces.
		return Line (screen, "tiles:").Replace (" ", string.Empty).Replace ("/", string.Empty);
	}

	static string Spell (string answer) {
		string screen = Host.Screen ();
		foreach (char letter in answer.Replace (" ", string.Empty)) {
			// The screen is read again before each letter, since placed keys leave the keyboard;
			// if no free key holds the letter, the index is -1, which Host reports as a key that
			// cannot be touched.
			screen = Do ("key " + Array.FindIndex (Keys (screen), k => k.Split (' ')[1] == letter.ToString () && k.EndsWith (" keyboard")));
		}
		return screen;
	}

	/// <summary>
	/// Opens the game screen at the level that the shuffle gave the song with this answer.
	/// </summary>
	string PlaySong (string answer) {
		Start ();
		// Each level_k pref holds a one-based song number, so songs[value - 1] is level k's song;
		// First throws when none of levels 1 to 14 has the answer.
		int level = Enumerable.Range (1, 14).First (k => ReadDataXml.Instance.songs[PlayerPrefs.GetInt ("level_" + k) - 1].answer == answer);
		ReadDataXml.Instance.saveLevelToXml (level - 1);
		return Do ("tap play");
	}

	void WithoutResource (string file, Action play) {
		string path = Path.Combine (AppContext.BaseDirectory, "Resources", file);
		string away = Path.Combine (AppContext.BaseDirectory, file);
		// Resources.Load looks only in the Resources folder beside the binaries, so moving the
		// file out makes it missing; finally moves it back even when play throws, so later tests
		// still find it.
		File.Move (path, away);
		try {
			play ();
		} finally {
			File.Move (away, path);
		}
	}

	[Fact]
	public void StartUpLoadsEverySongAndOpensTheMenu () {
		Assert.StartsWith ("scene: MainMenuScene", Start ());
		Assert.Equal (14, ReadDataXml.Instance.songs.Count);
		Assert.Equal ("ROCKET", ReadDataXml.Instance.songs[13].answer);
		Assert.Equal ("SONG", ReadDataXml.Instance.songs[13].type);
	}

	[Fact]
	public void StartUpWithoutTheSongsLogsAnErrorAndStays () {
		WithoutResource ("songs.xml", () => Assert.StartsWith ("scene: StartScene", Start ("wait 1")));
		Assert.Contains ("error: XML LOAD ERROR", output.ToString ());
	}

	[Fact]
	public void AdServiceIsSetUpOnceAndTheMenuShowsAnInterstitialLater () {
		Start ("wait 2", "tap play", "tap back");
		Assert.Contains ("ad: network mailru off\nad: network yandex off", output.ToString ());
		// The run visits the menu twice, yet initialize is printed once; the three names come from
		// the bits 1, 2 and 4.
		Assert.Single (output.ToString ().Split ('\n'), l => l == "ad: initialize interstitial, skippable video, non-skippable video");
		Assert.DoesNotContain ("ad: show", output.ToString ());
		Do ("wait 0.5");
		Assert.Contains ("ad: show interstitial", output.ToString ());
	}

	[Fact]
	public void FirstLaunchShufflesTheLevelsWithinPacksOfSevenOnce () {
		Start ();
		// The 238 level prefs form 34 packs of 7, and each pack's values, sorted, must be its own
		// numbers: pack 0 holds 1 to 7 in some order.
		int[] order = Enumerable.Range (1, 238).Select (k => PlayerPrefs.GetInt ("level_" + k)).ToArray ();
		for (int pack = 0; pack < 34; pack++) {
			Assert.Equal (Enumerable.Range (pack * 7 + 1, 7), order.Skip (pack * 7).Take (7).OrderBy (n => n));
		}
		// Restarting on the same prefs file must leave the order as it was.
		Start ();
		Assert.Equal (order, Enumerable.Range (1, 238).Select (k => PlayerPrefs.GetInt ("level_" + k)));
	}

	[Fact]
	public void MenuPlayOpensTheGameAndTheBackKeyQuits () {
		Assert.StartsWith ("scene: GamePlayScene", Start ("tap play"));
		Assert.False (Engine.quit);
		Start ("back");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void GameScreenShowsTheLevelItsTilesKeyboardAndClip () {
		string screen = Start ("tap play");
		string letters = Song.answer.Replace (" ", string.Empty);
		Assert.Contains ("labels: level 1 | coins 200 | type " + Song.type + " |", screen);
		Assert.Equal (new string ('_', letters.Length), TileLetters (screen));
		string keyboard = string.Concat (Keys (screen).Select (k => k.Split (' ')[1]));
		Assert.All (letters.GroupBy (c => c), g => Assert.True (keyboard.Count (c => c == g.Key) >= g.Count ()));
		// The clip name carries getRandomLevel() + 1, so an index of 4 gives gs01025q, and the
		// guitar animation is printed right after it.
		Assert.Contains ("sound: gs0102" + (ReadDataXml.Instance.getRandomLevel () + 1) + "q\nanimation: guitar", output.ToString ());
		Assert.Contains ("progress 70%", Do ("wait 5"));
	}

	[Theory]
	[InlineData ("TOM REED", "_ _ _   _ _ _ _")]
	[InlineData ("DANCE ALL NIGHT", "_ _ _ _ _   _ _ _ / _ _ _ _ _")]
	[InlineData ("THE NIGHTLY OWLS", "_ _ _   _ _ _ _ _ _ _ / _ _ _ _")]
	public void TilesLeaveGapsBetweenWordsAndTakeASecondRowForThreeWords (string answer, string tiles) {
		// Three spaces mark a gap between words and " /" a new row, as Host.Screen writes them.
		Assert.Equal (" " + tiles, Line (PlaySong (answer), "tiles:"));
		Assert.DoesNotContain ("error:", output.ToString ());
	}

	[Fact]
	public void ReplayAppearsWhenTheBarHasRunDownAndPlaysTheClipAgain () {
		Assert.DoesNotContain ("playSong", Start ("tap play"));
		Assert.Contains ("playSong", Line (Do ("wait 17"), "buttons:"));
		Do ("wait 4", "tap playSong");
		Assert.Equal (2, output.ToString ().Split ('\n').Count (l => l.StartsWith ("sound: gs0102")));
	}

	[Fact]
	public void SpellingPlacesAndReturnsKeysAndAWrongAnswerLoses () {
		string screen = Start ("tap play");
		Assert.DoesNotContain ("reset", screen);
		// This is the first key showing the answer's first letter; tapping it fills tile 1, and a
		// second tap sends it back to the keyboard.
		int first = Array.FindIndex (Keys (screen), k => k.Split (' ')[1] == Song.answer.Substring (0, 1));
		screen = Do ("key " + first);
		Assert.EndsWith (" tile 1", Keys (screen)[first]);
		Assert.Contains ("reset", Line (screen, "buttons:"));
		screen = Do ("key " + first);
		Assert.EndsWith (" keyboard", Keys (screen)[first]);
		Assert.DoesNotContain ("reset", Line (screen, "buttons:"));
		string letters = Song.answer.Replace (" ", string.Empty);
		// The letters moved round by one, as ROCKET becomes OCKETR, fill every tile with a wrong
		// answer.
		Spell (letters.Substring (1) + letters[0]);
		Assert.Contains ("sound: lose", output.ToString ());
		Assert.DoesNotContain ("bravo", output.ToString ());
	}

	[Fact]
	public void RightAnswerIsAcceptedAndTheAnswerPanelOpens () {
		Start ("tap play");
		bool artist = Song.type == "ARTIST";
		string answer = Song.answer, second = Song.secondAnswer;
		Assert.DoesNotContain ("artist ", Spell (answer));
		Assert.Contains ("sound: bravo", output.ToString ());
		string screen = Do ("wait 1.5");
		// Which text gets the answer depends on the song's type: the artist text for ARTIST, the
		// song text otherwise.
		Assert.Contains ("artist " + (artist ? answer : second) + " | song " + (artist ? second : answer) + " |", screen);
		Assert.Contains ("next", Line (screen, "buttons:"));
		Assert.Empty (Keys (screen));
		Assert.Equal (string.Empty, Line (screen, "tiles:"));
	}

	[Fact]
	public void ResetSendsPlacedLettersButHintedOnesBack () {
		string[] keys = Keys (Start ("tap play", "tap showLetter"));
		// The hint leaves one key on a tile; tapping the first two keys still on the keyboard
		// makes three.
		int[] free = Enumerable.Range (0, 16).Where (i => keys[i].EndsWith (" keyboard")).Take (2).ToArray ();
		Assert.Equal (3, Keys (Do ("key " + free[0], "key " + free[1])).Count (k => k.Contains (" tile ")));
		string screen = Do ("tap reset");
		Assert.Single (Keys (screen), k => k.Contains (" tile "));
		Assert.DoesNotContain ("reset", Line (screen, "buttons:"));
	}

	[Fact]
	public void ShowLetterFixesARightLetterOrOpensTheShopWithoutCoins () {
		string screen = Start ("tap play", "tap showLetter");
		Assert.Contains ("coins 150 |", screen);
		string[] placed = Keys (screen).Single (k => k.Contains (" tile ")).Split (' ');
		// A placed key reads "N LETTER tile T", so placed[1] is its letter and placed[3] its
		// one-based tile, which is checked against the answer without spaces.
		Assert.Equal (Song.answer.Replace (" ", string.Empty)[int.Parse (placed[3]) - 1].ToString (), placed[1]);
		ReadDataXml.Instance.saveCoinsCountToXml (49);
		// With 49 coins, less than the 50 the first hint cost, no hint is bought and the shop
		// opens instead.
		screen = Do ("tap showLetter");
		Assert.Contains ("coins 49 |", screen);
		Assert.Contains ("closeShop", Line (screen, "buttons:"));
	}

	[Fact]
	public void RemoveLettersTakesEveryRandomKeyOffTheKeyboard () {
		string screen = Start ("tap play", "tap removeLetters");
		Assert.Contains ("coins 120 |", screen);
		string left = string.Concat (Keys (screen).Where (k => k.EndsWith (" keyboard")).Select (k => k.Split (' ')[1]).OrderBy (c => c));
		// The sorted letters left on the keyboard equal the answer's sorted letters, so every
		// other key was taken off.
		Assert.Equal (string.Concat (Song.answer.Replace (" ", string.Empty).OrderBy (c => c)), left);
	}

	[Fact]
	public void ShowAnswerLaysOutTheAnswerAndPassesTheLevel () {
		string screen = Start ("tap play", "tap showAnswer");
		Assert.Contains ("coins 0 |", screen);
		Assert.Equal (Song.answer.Replace (" ", string.Empty), TileLetters (screen));
		Assert.Contains ("sound: bravo", output.ToString ());
		Assert.Contains ("next", Line (Do ("wait 1.5"), "buttons:"));
	}

	[Fact]
	public void NextSavesTheNextLevelAndFiveCoinsButNotPastTheLastSong () {
		string screen = Start ("tap play", "tap showAnswer", "wait 1.5", "tap next");
		// Passing adds 5 coins to the 0 left after showAnswer.
		Assert.Contains ("labels: level 2 | coins 5 |", screen);
		Assert.Equal (1, ReadDataXml.Instance.getLevel ());
		// Index 13 is the last of the 14 songs; passing it keeps the saved level at 13.
		ReadDataXml.Instance.saveLevelToXml (13);
		Do ("tap back", "tap play");
		Spell (Song.answer);
		Assert.Contains ("labels: level 14 | coins 5 |", Do ("wait 1.5", "tap next"));
		Assert.Equal (13, ReadDataXml.Instance.getLevel ());
	}

	[Fact]
	public void EveryThirdLevelShowsAnInterstitialAndEveryTenthAVideo () {
		Start ("tap play");
		Assert.DoesNotContain ("ad: show", output.ToString ());
		// Index 2 is the third level and index 9 the tenth.
		ReadDataXml.Instance.saveLevelToXml (2);
		Do ("tap back", "tap play");
		Assert.Contains ("ad: show interstitial", output.ToString ());
		ReadDataXml.Instance.saveLevelToXml (9);
		Do ("tap back", "tap play");
		Assert.Contains ("ad: show non-skippable video", output.ToString ());
	}

	[Fact]
	public void ShopHidesTheGameUntilItIsClosed () {
		string screen = Start ("tap play", "tap coins");
		Assert.Contains ("closeShop", Line (screen, "buttons:"));
		Assert.Empty (Keys (screen));
		screen = Do ("tap closeShop");
		Assert.DoesNotContain ("closeShop", screen);
		Assert.Equal (16, Keys (screen).Length);
	}

	[Fact]
	public void OnlyAPaidPurchaseAddsItsPack () {
		Start ("tap play");
		// An unpaid store leaves 200 coins; once paid, the 1000 pack brings them to 1200.
		Assert.Contains ("coins 200 |", Do ("buy com.zallatec.gsg.300coinstap"));
		Assert.Contains ("store: com.zallatec.gsg.300coinstap unpaid", output.ToString ());
		DemoStore.paid = true;
		Assert.Contains ("coins 1200 |", Do ("buy com.zallatec.gsg.1000coinstap"));
		Assert.Equal (1200, ReadDataXml.Instance.getCoinsCount ());
	}

	[Fact]
	public void WithoutTheInventoryTheBillingObjectSwitchesOff () {
		// With the inventory file moved away during start-up, even a paid store adds no coins
		// later.
		WithoutResource ("unibillInventory.txt", () => Start ("tap play"));
		DemoStore.paid = true;
		Assert.Contains ("coins 200 |", Do ("buy com.zallatec.gsg.300coinstap"));
		Assert.Contains ("error: You must define your purchasable inventory", output.ToString ());
	}

	[Fact]
	public void ProgressSurvivesARestartAndAnUnencodedValueReadsAsZero () {
		Start ("tap play", "tap showAnswer", "wait 1.5", "tap next");
		Assert.Contains ("labels: level 2 | coins 5 |", Start ("tap play"));
		// The stored level is not the plain index: for index 1 it is 1 × 131313 + 13 = 131326.
		Assert.Equal (1 * 131313 + 13, PlayerPrefs.GetInt ("level"));
		// A raw value written straight to prefs is not in the stored form, so it reads back as 0
		// coins.
		PlayerPrefs.SetInt ("coins", 100);
		Assert.Contains ("labels: level 2 | coins 0 |", Start ("tap play"));
	}

	[Fact]
	public void BackButtonAndBackKeyReturnToTheMenu () {
		Assert.StartsWith ("scene: MainMenuScene", Start ("tap play", "tap back"));
		// From the game, the back key leads to the menu rather than quitting.
		Assert.StartsWith ("scene: MainMenuScene", Do ("tap play", "back"));
		Assert.False (Engine.quit);
	}

	[Fact]
	public void FacebookLogsThePressAndStoresTheMark () {
		Start ("tap play", "tap facebook");
		Assert.Contains ("Facebook Pressed", output.ToString ());
		Assert.Equal (1313, PlayerPrefs.GetInt ("revS"));
	}
}
