/*
 * Forwards taps on the gameplay buttons to MainGameScript.Instance, or loads the main menu.
 * Handlers are attached in OnEnable and detached in OnDisable, so a disabled controller leaves no
 * subscriptions behind. OnEnable dereferences every button field, so each one needs an object
 * assigned.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	public tk2dUIItem backButton;
	public tk2dUIItem coinsButton;
	public tk2dUIItem facebookButton;
	public tk2dUIItem showLetterButton;
	public tk2dUIItem removeLettersButton;
	public tk2dUIItem showAnswerButton;
	public tk2dUIItem freeCoinsButton;
	public tk2dUIItem resetButton;
	public tk2dUIItem nextButton;
	public tk2dUIItem playButton;

	// Use this for initialization
	void Start () {
	

	}

	



	void OnEnable()
	{		
		backButton.OnClick += BackToMainMenu;
		coinsButton.OnClick += ShowShop;
		facebookButton.OnClick += FacebookClicked;
		showLetterButton.OnClick += ShowLetterClicked;
		removeLettersButton.OnClick += RemoveLettersClicked;
		showAnswerButton.OnClick += showAnswerClicked;
		freeCoinsButton.OnClick += freeCoinsClicked;
		resetButton.OnClick += resetButtonClicked;
		nextButton.OnClick += nextButtonClicked;
		playButton.OnClick += playButtonClicked;
	}

	void OnDisable()
	{
		 backButton.OnClick -= BackToMainMenu;
		coinsButton.OnClick -= ShowShop;
		facebookButton.OnClick -= FacebookClicked;
		showLetterButton.OnClick -= ShowLetterClicked;
		removeLettersButton.OnClick -= RemoveLettersClicked;
		showAnswerButton.OnClick -= showAnswerClicked;
		resetButton.OnClick -= resetButtonClicked;
		freeCoinsButton.OnClick -= freeCoinsClicked;
		nextButton.OnClick -= nextButtonClicked;
		playButton.OnClick -= playButtonClicked;
	}


	void BackToMainMenu()
	{
		Application.LoadLevel ("MainMenuScene");
	}

	void ShowShop()
	{
		MainGameScript.Instance.showShop ();
	}

	/// <summary>
	/// Only logs the tap and writes a fixed value under the revS PlayerPrefs key; no other call is
	/// made here.
	/// </summary>
	void FacebookClicked()
	{
		Debug.Log ("Facebook Pressed");
		PlayerPrefs.SetInt ("revS", 1313);
	}

	void ShowLetterClicked()
	{

		MainGameScript.Instance.ShowLetter ();
	}

	void RemoveLettersClicked()
	{

		MainGameScript.Instance.RemoveLetters ();
	}

	void showAnswerClicked()
	{
		MainGameScript.Instance.ShowAnswer ();
	}

	/// <summary>
	/// Subscribed like the others, but it performs no action.
	/// </summary>
	void freeCoinsClicked()
	{
	}

	/// <summary>
	/// Returns the unhinted letters to the keyboard and disables the reset button.
	/// </summary>
	void resetButtonClicked()
	{
		MainGameScript.Instance.resetButtonPositions ();
	}

	/// <summary>
	/// Reloads the gameplay scene, advancing the level unless this is the last song.
	/// </summary>
	void nextButtonClicked()
	{
		MainGameScript.Instance.goNextLevel ();
	}

	/// <summary>
	/// Replays are ignored while the progress bar is still running.
	/// </summary>
	void playButtonClicked()
	{
		MainGameScript.Instance.playSong ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
