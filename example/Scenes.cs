/*
 * Builds each of the game's three scenes in code and registers each builder with Engine under its
 * scene name, so that Engine.Load can run it by name; Host.Start calls Register before loading
 * StartScene. Each builder makes game objects, adds the game's components and fills their public
 * fields with what Make returns. The host later finds these objects by name, so the names given
 * here are the ones typed in tap commands and printed on the screen.
 */
using UnityEngine;

/// <summary>
/// The game's three scenes, built as its inspector would have wired them.
/// </summary>
public static class Scenes {

	public static void Register () {
		Engine.Register ("StartScene", BuildStart);
		Engine.Register ("MainMenuScene", BuildMainMenu);
		Engine.Register ("GamePlayScene", BuildGamePlay);
	}

	static void BuildStart () {
		GameObject preferences = new GameObject ("preferences");
		preferences.AddComponent<ProjectPreferences> ();
		preferences.AddComponent<ReadDataXml> ();
		preferences.AddComponent<AdsController> ();
		new GameObject ("billing").AddComponent<BillingManager> ();
	}

	static void BuildMainMenu () {
		GameObject menu = new GameObject ("menu");
		menu.AddComponent<MainmenuScript> ();
		menu.AddComponent<RandomizeLevels> ();
		menu.AddComponent<ButtonController> ().playButton = Make<tk2dUIItem> ("play", null, 0, 0);
	}

	static void BuildGamePlay () {
		Camera camera = Make<Camera> ("camera", null, 0, 0);
		camera.transform.localPosition = new Vector3 (0, 0, -10);
		Transform gameplay = new GameObject ("gameplay").transform;
		Transform keyboard = Make<Transform> ("keyboard", gameplay, 0, 0);
		// The keys come first, so that they register before MainGameScript.Start runs.
		for (int i = 0; i < 16; i++) {
			// Two rows of eight: x runs from -9.45 for i = 0 to -9.45 + 2.7 × 7 = 9.45 for i = 7,
			// and key 8 starts the lower row at (-9.45, -15.5); the keyboard sits at the origin,
			// so these are also world positions.
			GameObject key = Make<tk2dSprite> ("key " + i, keyboard, -9.45f + 2.7f * (i % 8), i < 8 ? -13f : -15.5f).gameObject;
			key.AddComponent<KeyboardButtonScript> ();
			// The collider lets Physics.Raycast hit the key at a touched point within half a unit
			// of its centre, as its scale is 1.
			key.AddComponent<Collider> ();
			// Host.Screen leaves objects named letter out of the labels line, since each key's
			// letter is reported on the keys line.
			Make<tk2dTextMesh> ("letter", key.transform, 0, 0);
		}

		GameObject tile = new GameObject ("tile");
		tile.AddComponent<TilesScript> ();
		Make<tk2dSprite> ("tile sprite", tile.transform, 0, 0);
		// Taken out of the live objects, the template is not counted by FindObjectsOfType, so only
		// its Instantiate copies show on the tiles line.
		Engine.Prefab (tile);

		GameObject game = new GameObject ("game");
		MainGameScript main = game.AddComponent<MainGameScript> ();
		UIController ui = game.AddComponent<UIController> ();
		AnswerPanelScript panel = game.AddComponent<AnswerPanelScript> ();
		main.gameCam = camera;
		main.tile = tile.transform;
		main.keyboardButtonObject = keyboard.gameObject;
		main.gameplatStuff = gameplay.gameObject;
		main.shopObject = new GameObject ("shop");
		// As a child of shop, this button can be tapped only while shop is active, since Host
		// lists, and Click accepts, only active objects.
		Make<tk2dUIItem> ("closeShop", main.shopObject.transform, 0, 0).OnClick += main.hideShop;
		main.guitarAnim = Make<tk2dSpriteAnimator> ("guitar", gameplay, -6, 6);
		main.progressBar = Make<tk2dSprite> ("progress", gameplay, 6, 6);
		main.levelLabel = Make<tk2dTextMesh> ("level", null, -6, 18);
		main.coinsLabel = Make<tk2dTextMesh> ("coins", null, 5, 18);
		main.typeText = Make<tk2dTextMesh> ("type", gameplay, 0, 10);
		ui.playButton = main.playButton = Make<tk2dUIItem> ("playSong", gameplay, 0, 4);
		ui.resetButton = main.resetButton = Make<tk2dUIItem> ("reset", gameplay, 10, -7);
		// Below the screen; it slides up to y = -16.1 when the level is passed.
		ui.nextButton = main.nextButton = Make<tk2dUIItem> ("next", gameplay, 0, -22);
		ui.freeCoinsButton = main.freeCoins = Make<tk2dUIItem> ("freeCoins", gameplay, 0, 15);
		ui.backButton = Make<tk2dUIItem> ("back", null, -10, 18);
		ui.coinsButton = Make<tk2dUIItem> ("coins", null, 9, 18);
		ui.facebookButton = Make<tk2dUIItem> ("facebook", gameplay, 10, 10);
		ui.showLetterButton = Make<tk2dUIItem> ("showLetter", gameplay, -6, -5);
		ui.removeLettersButton = Make<tk2dUIItem> ("removeLetters", gameplay, 0, -5);
		ui.showAnswerButton = Make<tk2dUIItem> ("showAnswer", gameplay, 6, -5);
		// The answer panel's texts wait just beyond the screen's edges and slide in on a pass.
		panel.artistText = Make<tk2dTextMesh> ("artist", Make<Transform> ("answer panel left", null, -11, 1), -2, 0);
		panel.songText = Make<tk2dTextMesh> ("song", Make<Transform> ("answer panel right", null, 11, -1), 2, 0);
	}

	static T Make<T> (string name, Transform parent, float x, float y) where T : Component, new () {
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, 0);
		// For Transform the object already has one from its constructor, so that one is returned
		// and no second is added.
		return go.GetComponent<T> () ?? go.AddComponent<T> ();
	}
}
