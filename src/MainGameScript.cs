/*
 * Runs one round of a song-guessing word puzzle. Start reads the current level's answer from
 * ReadDataXml, spawns one tile per answer letter, spreads the letters over the registered keyboard
 * buttons, and plays the song clip. Update then turns clicks on buttons into letters placed on or
 * taken off tiles. The shared counter madenWordLenght tracks filled tiles, and when it reaches
 * wordLenght the placed letters are checked against the answer. The hint methods spend coins
 * stored through ReadDataXml, or open the shop when the balance is too low, while animations run
 * as InvokeRepeating loops that cancel themselves at a target scale or position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MainGameScript : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the Instance getter logs an error and returns null if no Awake has run yet.
	/// </summary>
	private static MainGameScript instance;
	public Camera gameCam;
	public Transform tile;


	public tk2dSpriteAnimator guitarAnim;
	public tk2dSprite   progressBar;
	public tk2dUIItem   playButton;


	public tk2dTextMesh typeText;

	public tk2dUIItem   resetButton;
	public tk2dUIItem   nextButton;

	public tk2dTextMesh levelLabel;
	public tk2dTextMesh coinsLabel;

	public GameObject	shopObject;
	public GameObject   gameplatStuff;

	public GameObject keyboardButtonObject;

	/// <summary>
	/// Number of tiles currently holding a letter, hinted letters included; each click or hint that
	/// fills it to wordLenght triggers checkForCorrectAnswer.
	/// </summary>
	private int madenWordLenght;
	public int  currentLevel;
	public tk2dUIItem 	freeCoins;

	/// <summary>
	/// Coin prices of the three hints; each hint compares the balance to its price and opens the
	/// shop instead when the balance is lower.
	/// </summary>
	private static int costOfShowLetter=50;
	private static int costOfRemoveLetters=80;
	private static int costOfShowAnswer=200;

	/// <summary>
	/// One entry per character of the raw answer, 1 for a space and -1 for a letter, filled by
	/// createTiles and read ahead by its placement loop.
	/// </summary>
	private int[] spaces;
	private List<KeyboardButtonScript> buttons= new List<KeyboardButtonScript>();
	private List<TilesScript> tiles = new List<TilesScript>();

	public bool isPassed;
	private bool isPlayed;

	/// <summary>
	/// Starts as the raw answer length with spaces; createTiles reduces it to the letter count,
	/// which every later method uses.
	/// </summary>
	private int wordLenght = 5;

	public float scaleForTiles=0.9f;

	private static string alphabetEN="QWERTYUIOPASDFGHJKLZXCVBNM";

	/// <summary>
	/// Returns the last instance that ran Awake, logging an error when there is none.
	/// </summary>
	public static MainGameScript Instance
	{
		get { 


			if(instance == null)
			{	
				Debug.LogError("MainGameScript instance does not exist");
			}
			return instance;
		}
	}
	
	// Use this for initialization
	void Awake()
	{
		// Awake runs before any Start, so TilesScript.Start and the UIController handlers can
		// reach this instance.
		instance = this;
	}
	/// <summary>
	/// The order matters here: wordLenght is read from the answer and spaces is sized from it
	/// before createTiles shrinks it to the letter count, and only then does
	/// fillButtonsWithCharacters use that count.
	/// </summary>
	void Start () {
		freeCoins.gameObject.SetActive (false);
		isPlayed = false;
		playButton.gameObject.SetActive (false);
		// The play button starts at scale 0.001 and hidden; showPlayButton later grows it from
		// there.
		Vector3 cScale = playButton.transform.localScale;
		cScale.x = 0.001f;
		cScale.y = 0.001f;
		cScale.z = 0.001f;
		playButton.transform.localScale = cScale;


		Debug.Log ("MAIN GAME SCRIPT STARTED");
		isPassed = false;
		// Starting grant of 200 coins, given only while no coins key exists and the saved level is
		// 0.
		if (!PlayerPrefs.HasKey ("coins") && ReadDataXml.Instance.getLevel () == 0) {
			ReadDataXml.Instance.saveCoinsCountToXml (200);
		}
		shopObject.SetActive (false);

		currentLevel =ReadDataXml.Instance.getLevel ();
		// The displayed level is currentLevel+1, so currentLevel 2 (level 3) shows an
		// interstitial, currentLevel 9 (level 10) the non-skippable video, and level 30 gets both.
		if ((currentLevel+1) % 3 == 0) {
			AdsController.Instance.showAppodealInterstitial();
		}
		if ((currentLevel+1) % 10 == 0) {
			AdsController.Instance.showAppodealNonSkipableVideo();
		}
		setCoinsLabel ();
		levelLabel.text = (currentLevel + 1).ToString ();
		levelLabel.Commit ();

		wordLenght =ReadDataXml.Instance.songs [ReadDataXml.Instance.getRandomLevel ()].answer.Length;

		resetButton.enabled = false;

		spaces = new int[wordLenght + 1];

		createTiles ();

		fillButtonsWithCharacters ();

		SongsStruct currentSong = ReadDataXml.Instance.songs [ReadDataXml.Instance.getRandomLevel ()];

		typeText.text = currentSong.type.ToUpper();
		typeText.Commit ();

		playSong ();
	}

	/// <summary>
	/// isPlayed blocks replays until fullProgressBar clears it. The clip name is built from the
	/// random level index plus one, so index 4 loads "gs01025q". Playback also starts draining the
	/// progress bar and shrinking the play button.
	/// </summary>
	public void playSong()
	{
		if (!isPlayed) {
			isPlayed=true;
			AudioListener.volume = 2f;
			int clipNumber=ReadDataXml.Instance.getRandomLevel() + 1;
			string clipName="gs0102"+clipNumber.ToString()+"q";
			AudioClip clip=(AudioClip)Resources.Load(clipName);
			AudioSource.PlayClipAtPoint(clip,Camera.main.transform.position,0.6f);
			guitarAnim.Play ();

			InvokeRepeating ("runProgressBar", 0.01f, 0.01f);
			InvokeRepeating ("hidePlayButton", 0.001f, 0.001f);

		}
	}

	/// <summary>
	/// Lowers the bar by 0.001 per call, so going from 1 down to 0.01 takes about 990 calls; it
	/// then starts the refill and brings the play button back.
	/// </summary>
	private void runProgressBar()
	{
		Vector3 cScale = progressBar.transform.localScale;
		cScale.y -= 0.001f;
		progressBar.transform.localScale = cScale;
		if (progressBar.transform.localScale.y <= 0.01) {
			CancelInvoke("runProgressBar");
			cScale.y=1f;
			InvokeRepeating("fullProgressBar",0.001f,0.001f);
			playButton.gameObject.SetActive(true);
			InvokeRepeating("showPlayButton",0.001f,0.001f);
		}
	}

	/// <summary>
	/// Raises the bar by 0.005 per call, clamps it to exactly 1, and clears isPlayed so playSong
	/// works again.
	/// </summary>
	private void fullProgressBar()
	
	{
		Vector3 cScale = progressBar.transform.localScale;
		cScale.y += 0.005f;
		progressBar.transform.localScale = cScale;
		if (progressBar.transform.localScale.y >= 1) {
			CancelInvoke("fullProgressBar");
			cScale.y=1f;
			progressBar.transform.localScale=cScale;
			isPlayed=false;
		}
	}

	/// <summary>
	/// Grows the button by 0.01 per call, about 200 calls from 0.001 up to the scale of 2 where it
	/// stops.
	/// </summary>
	private void showPlayButton()
	{
		Vector3 cScale = playButton.transform.localScale;
		cScale.x += 0.01f;
		cScale.y += 0.01f;
		cScale.z += 0.01f;
		playButton.transform.localScale = cScale;
		if (playButton.transform.localScale.x >= 2) {
			CancelInvoke("showPlayButton");
		}
	}

	/// <summary>
	/// Shrinks the button by 0.05 per call, about 40 calls from scale 2, then deactivates it.
	/// </summary>
	private void hidePlayButton()
	{
		Vector3 cScale = playButton.transform.localScale;
		cScale.x -= 0.05f;
		cScale.y -= 0.05f;
		cScale.z -= 0.05f;
		playButton.transform.localScale = cScale;
		if (playButton.transform.localScale.x <= 0.001f) {
			CancelInvoke("hidePlayButton");
			playButton.gameObject.SetActive(false);
		}
	}

	public void setCoinsLabel()
	{
		coinsLabel.text = ReadDataXml.Instance.getCoinsCount ().ToString ();
		coinsLabel.Commit ();
	}

	/// <summary>
	/// A z of -8 puts the shop in front while the gameplay objects are hidden; hideShop undoes both
	/// with z 1.
	/// </summary>
	public void showShop()
	{
		Vector3 cPosition = shopObject.transform.localPosition;
		cPosition.z = -8f;
		shopObject.transform.localPosition = cPosition;
		shopObject.SetActive (true);
		gameplatStuff.SetActive (false);
		Debug.Log (ReadDataXml.Instance.getCoinsCount ().ToString ());
	}

	public void hideShop()
	{
		Vector3 cPosition = shopObject.transform.localPosition;
		cPosition.z = 1f;
		shopObject.transform.localPosition = cPosition;
		shopObject.SetActive (false);
		gameplatStuff.SetActive (true);
	}

	/// <summary>
	/// Tile scale and spacing depend on the raw length with spaces: under 8 they are 0.9 and 2.7,
	/// from 8 to 10 they are 0.75 and 1.8, and over 10 they are 0.5 and 1.5.
	/// </summary>
	private void createTiles()
	{

		float cXPos= 2.7f;
		if (wordLenght >= 8)
		{
			scaleForTiles=0.75f;
			cXPos = 1.8f;
		}

		if (wordLenght > 10) {
			scaleForTiles=0.5f;
			cXPos=1.5f;
		}
		int spacesCount=0;

		int firstWordLetters = 0;
		int secondWordLetters = 0;
		int thirdWordLetters = 0;
		int fourthWordLetters = 0;

		// Counts the spaces and the letters in each of the first four words, and marks each
		// character in spaces.
		for (int i = 0; i < wordLenght; i++) {
			if (ReadDataXml.Instance.songs[ReadDataXml.Instance.getRandomLevel()].answer [i].ToString () == (" ")) {
				spacesCount++;
				spaces [i] = 1;
			}
			else
			{
				spaces[i]=-1;
				if(spacesCount==0)
				{
					firstWordLetters++;
				}

				if(spacesCount==1)
				{
					secondWordLetters++;
				}

				if(spacesCount==2)
				{
					thirdWordLetters++;
				}

				if(spacesCount==3)
				{
					fourthWordLetters++;
				}
			}
		}

		wordLenght = wordLenght - spacesCount;
		
		// Centres one row. For "ABC DE", 6 characters at 2.7 give 0.8 - 6*2.7/2 = -7.3.
		float xPos = 0.8f - (wordLenght + spacesCount) * cXPos / 2;
		Debug.Log ("Xp == " + xPos.ToString());
		// With two or more spaces, the first row is sized from the first two words only, and the
		// rest go on a second row.
		if (spacesCount >= 2) {
			xPos=1.8f-(firstWordLetters+secondWordLetters+cXPos)*cXPos/2;
		}
		float yPos = -9.3f;

		if (spacesCount > 1) {
			yPos=-8.5f;
		}


		// counter minus one is the number of spaces passed so far, so spaces[i+counter] is the
		// character right after letter i.
		int counter = 1;

		for (int i = 0; i < wordLenght; i++) {
			Vector3 cScale =new Vector3(scaleForTiles,scaleForTiles,scaleForTiles);
			// The prefab's scale is set before each Instantiate so that the clone takes it.
			tile.transform.localScale=cScale;
			Instantiate (tile, new Vector3 (xPos, yPos, 0), Quaternion.identity);

			// A single space only widens the gap before the next word.
			if(spaces[i+counter]==1 &&spacesCount==1)
			{
				xPos+=cXPos;
				counter++;
			}

			// With several spaces, the second space (counter 2) moves to the row at y -10.4 and
			// restarts x centred on words three and four.
			if (spaces[i+counter]==1 && spacesCount>=2)
			{
				xPos+=cXPos;

				if(counter==2)
				{
					yPos=-10.4f;
					xPos=1.1f-(thirdWordLetters+fourthWordLetters+cXPos)*cXPos/2;
				}
				counter++;
			}
			xPos += cXPos;
		}
	}

	/// <summary>
	/// Puts each space-free answer letter on a random unused button, where i-- retries the same
	/// letter after a clash, and records its index for ShowAnswer. Every remaining button gets a
	/// random filler letter flagged isRandomChar, which RemoveLetters targets.
	/// </summary>
	private void fillButtonsWithCharacters()
	{
		string cLevelAnswer = ReadDataXml.Instance.songs [ReadDataXml.Instance.getRandomLevel ()].answer.Replace (" ", string.Empty);
		for (int i = 0; i < wordLenght; i++) {
			int randNum=Random.Range(0,buttons.Count);
			if(!buttons[randNum].isCharacter)
			{
				buttons[randNum].setCharacter(cLevelAnswer[i].ToString());
				buttons[randNum].isCharacter=true;
				buttons[randNum].indexOfAnswerCharacter=i;
			}else
			{
				i--;
			}


		}
		foreach(KeyboardButtonScript cButton in buttons)
		{
			if(!cButton.isCharacter)
			{
				cButton.setCharacter(getRandomCharacter());
				cButton.isRandomChar=true;
			}

		}
	}

	void OnApplicationPause(bool paused)
	{
	}

	// Update is called once per frame
	void Update () {

		// The Android back key returns to the main menu.
		if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyUp (KeyCode.Escape)) {
			Application.LoadLevel ("MainMenuScene");
		}

		// A click is cast as a ray from gameCam, and the button whose collider transform was hit
		// is the one acted on.
		if (Input.GetButtonDown ("Fire1")) {
			Ray  cRay = gameCam.ScreenPointToRay (Input.mousePosition);
			RaycastHit clickedObject;

			if (Physics.Raycast(cRay,out clickedObject))
			{
				foreach(KeyboardButtonScript cKeyButton in buttons)
				{
					if (cKeyButton.ColliderTransform == clickedObject.transform) {
						// A free button moves in front (z -6) of the first empty tile in tiles
						// order, but only while unfilled tiles remain.
						if(!cKeyButton.isOnTile)
						{
							if(madenWordLenght<wordLenght)
							{
							Vector3 cPosition=cKeyButton.transform.localPosition;
							int tileIndex=-1;
							for(int j=0;j<tiles.Count;j++)
							{
								TilesScript cTile=tiles[j];
								if(cTile.isEmpty)
								{
									cPosition=cTile.defaultPosition;
									cPosition.z=-6f;
									cTile.isEmpty=false;
									tileIndex=j;
									break;
								}
							}
							cKeyButton.setPosition(cPosition);
							cKeyButton.indexOfTile=tileIndex;
							cKeyButton.isOnTile=true;
							madenWordLenght++;
							// Pulling the reset button forward to z -4 and enabling it makes it
							// usable once any letter is placed.
							resetButton.transform.localPosition=new Vector3 (resetButton.transform.localPosition.x,resetButton.transform.localPosition.y,-4f);
							resetButton.enabled=true;
							}
						} 
						else if(!cKeyButton.isHinted)
						{
							// A placed letter that is not hinted goes back and frees its tile;
							// hinted letters stay locked.
							if(cKeyButton.indexOfTile>=0)
							{
							TilesScript currentTile=tiles[cKeyButton.indexOfTile];
							currentTile.isEmpty=true;
							}
							cKeyButton.isOnTile=false;
							cKeyButton.isHinted=false;
							cKeyButton.indexOfTile=-1;
							cKeyButton.setDefaultPosition();
							madenWordLenght--;
							if(madenWordLenght==0)
							{

								resetButton.transform.localPosition=new Vector3 (resetButton.transform.localPosition.x,resetButton.transform.localPosition.y,1f);
								resetButton.enabled=false;
							}
						}
						// The answer is checked after any click that leaves every tile filled,
						// unless the round is already passed.
						if(madenWordLenght==wordLenght && !isPassed)
						{
							checkForCorrectAnswer();
						}
					}
				}


			}
			}
	}
	/// <summary>
	/// Compares, for each tile index i, the letter on the button whose indexOfTile is i with answer
	/// character i, so the tiles list order must match the reading order.
	/// </summary>
	private void checkForCorrectAnswer()
	{
		string cAnswer = ReadDataXml.Instance.songs [ReadDataXml.Instance.getRandomLevel ()].answer.Replace (" ", string.Empty);

		bool isCorrect=true;
		

		for (int i = 0; i < wordLenght; i++) 

		{
			foreach(KeyboardButtonScript cKeyButton in buttons)
			{
				if(cKeyButton.indexOfTile==i)
				{
					if(cKeyButton.getCharacter()!=cAnswer[i].ToString())
					{
						isCorrect=false;
					}
				}
			}
		}

		// On success the keyboard and tiles hide after 0.4 s, the next button slides in and a
		// sound plays; on failure only the lose sound plays and nothing is cleared.
		if (isCorrect) {
			isPassed=true;
			Debug.Log("IS CORRECT");
			Invoke("setButtonsUnActive",0.4f);
			// The IsInvoking check keeps a second slide loop from stacking on the first.
			if(!IsInvoking("moveNextButton"))
			{
				InvokeRepeating("moveNextButton",0.3f,0.001f);
			}
			AudioClip clip=(AudioClip)Resources.Load("bravo");
			AudioSource.PlayClipAtPoint(clip,new Vector3(),2.5f);

		} 
		else
		{
			AudioClip clip=(AudioClip)Resources.Load("lose");
			AudioSource.PlayClipAtPoint(clip,new Vector3(),2.5f);
		}
	}
	private void setButtonsUnActive()
	{
		keyboardButtonObject.SetActive (false);
		foreach (TilesScript cTile in tiles) {
			cTile.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The level advances and 5 coins are added only when this is not the last song; either way the
	/// gameplay scene reloads.
	/// </summary>
	public void goNextLevel()
	{
		if (currentLevel != ReadDataXml.Instance.songs.Count - 1) {
			ReadDataXml.Instance.saveLevelToXml(ReadDataXml.Instance.getLevel()+1);
			ReadDataXml.Instance.saveCoinsCountToXml(ReadDataXml.Instance.getCoinsCount()+5);
		}
		SceneManager.LoadScene ("GamePlayScene");
	}

	/// <summary>
	/// Moves the next button up 0.1 per call until its y reaches -16.1.
	/// </summary>
	private void moveNextButton()
	{
		Vector3 cButtonPosition = nextButton.transform.localPosition;
		cButtonPosition.y += 0.1f;
		nextButton.transform.localPosition = cButtonPosition;
		if (nextButton.transform.localPosition.y >= -16.1f) {
			CancelInvoke("moveNextButton");
		}
	}

	public void RegisterButton(KeyboardButtonScript who)
	{
		buttons.Add (who);
	}

	public void RegisterTile(TilesScript who)
	{
		tiles.Add (who);
	}

	private string getRandomCharacter()
	{
		return alphabetEN[Random.Range(0,alphabetEN.Length)].ToString();

	}

	/// <summary>
	/// Returns every placed letter that is neither hinted nor deleted and frees its tile, then
	/// recounts madenWordLenght as the number of hinted buttons.
	/// </summary>
	public void resetButtonPositions()
	{
		madenWordLenght = 0;
		foreach (KeyboardButtonScript cButton in buttons) {
			if(!cButton.isDeleted && !cButton.isHinted && cButton.isOnTile)
			{
			tiles[cButton.indexOfTile].isEmpty=true;
			cButton.setDefaultPosition();
			cButton.isOnTile=false;
			cButton.indexOfTile=-1;
			}
			if(cButton.isHinted)
			{
				madenWordLenght++;
			}
		}

		resetButton.transform.localPosition=new Vector3 (resetButton.transform.localPosition.x,resetButton.transform.localPosition.y,1f);
		resetButton.enabled=false;
	}

	/// <summary>
	/// Works only with enough coins and while some tile is unfilled. It clears the unhinted
	/// placements, picks a random empty tile, and locks the first unhinted, undeleted button with
	/// that answer letter onto it; for "ABC" and tile 1 that is a 'B' button.
	/// </summary>
	public void ShowLetter()
	{
		Debug.Log ("ShowLetterPressed");
		if (ReadDataXml.Instance.getCoinsCount () >= costOfShowLetter) {

			if(wordLenght!=madenWordLenght)
			{
			ReadDataXml.Instance.saveCoinsCountToXml(ReadDataXml.Instance.getCoinsCount () - costOfShowLetter);
			setCoinsLabel();

			foreach(KeyboardButtonScript cButton in buttons)
			{
				if(cButton.isOnTile && !cButton.isHinted)
				{
					cButton.setDefaultPosition();
					cButton.isOnTile=false;
					tiles[cButton.indexOfTile].isEmpty=true;
					cButton.indexOfTile=-1;
					madenWordLenght--;
				}
			}

			int randNum=-1;
				string cLevelAnswer = ReadDataXml.Instance.songs [ReadDataXml.Instance.getRandomLevel ()].answer.Replace (" ", string.Empty);
			do{
				randNum=Random.Range(0,wordLenght);
			}while(!tiles[randNum].isEmpty);

			KeyboardButtonScript sButton=null;
			for(int j=0;j<buttons.Count;j++)
			{
				if(buttons[j].getCharacter()==cLevelAnswer[randNum].ToString() && !buttons[j].isHinted && !buttons[j].isDeleted)
				{
					sButton=buttons[j];
					break;
				}
			}
			tiles[randNum].isEmpty=false;
			Vector3 pos=tiles[randNum].defaultPosition;
			pos.z=-6f;
			sButton.isHinted=true;
			sButton.isOnTile=true;
			sButton.setPosition(pos);
			madenWordLenght++;
			if(madenWordLenght==wordLenght)
			{
				checkForCorrectAnswer();
			}
			}
		}else
		{
			showShop();
		}

	}

	/// <summary>
	/// Charges only while the round is unpassed and an unhinted filler letter remains. It clears
	/// every unhinted placement, drops filler buttons 100 units out of view as deleted, and
	/// recounts madenWordLenght as the hinted buttons.
	/// </summary>
	public void RemoveLetters()
	{
		Debug.Log ("RemoveLettersPressed");
		if (ReadDataXml.Instance.getCoinsCount () >= costOfRemoveLetters) {
			
			if(!isPassed && buttons.Exists(b => b.isRandomChar && !b.isDeleted && !b.isHinted))
			{
			ReadDataXml.Instance.saveCoinsCountToXml(ReadDataXml.Instance.getCoinsCount () - costOfRemoveLetters);
			setCoinsLabel();
			madenWordLenght=0;
			foreach(KeyboardButtonScript cButton in buttons)
			{

				if(!cButton.isHinted)
				{
					if(cButton.isOnTile)
					{
					tiles[cButton.indexOfTile].isEmpty=true;
					}
					cButton.indexOfTile=-1;
					cButton.isOnTile=false;
					
					if(cButton.isRandomChar)
					{
						Vector3 DeletedButtonPosition=cButton.transform.localPosition;
						DeletedButtonPosition.y-=100f;
						cButton.transform.localPosition=DeletedButtonPosition;
						cButton.isDeleted=true;
					}else
					{
						cButton.setDefaultPosition();
					}


				}else
				{
					madenWordLenght++;
				}
				
			}

			resetButton.transform.localPosition=new Vector3 (resetButton.transform.localPosition.x,resetButton.transform.localPosition.y,1f);
			}
		}else
		{
			showShop();
		}
	}

	/// <summary>
	/// After the reset and the charge, it marks every tile empty, returns every button home, and
	/// then moves each answer button onto the tile of its indexOfAnswerCharacter before checking.
	/// </summary>
	public void ShowAnswer()
	{
		Debug.Log ("ShowAnswerPressed");
		if (ReadDataXml.Instance.getCoinsCount () >= costOfShowAnswer) {

			if(!isPassed)
			{
			resetButtonPositions();
			ReadDataXml.Instance.saveCoinsCountToXml(ReadDataXml.Instance.getCoinsCount () - costOfShowAnswer);
			setCoinsLabel();
			foreach(TilesScript cTile in tiles)
			{
				cTile.isEmpty=true;
			}
			
			foreach(KeyboardButtonScript cButton in buttons)
			{
				cButton.setDefaultPosition();
				if(cButton.indexOfAnswerCharacter!=-1)
				{
					Vector3 nPos=tiles[cButton.indexOfAnswerCharacter].defaultPosition;
					nPos.z=-6f;	
					cButton.setPosition(nPos);
				}
			}
			checkForCorrectAnswer();
			}
		}
		else
		{
			showShop();
		}
	}

}
