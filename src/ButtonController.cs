using UnityEngine;


public class ButtonController : MonoBehaviour {

	public tk2dUIItem playButton;

	// Use this for initialization
	void Start () {
	
	}

	

	void OnEnable()
	{		
		playButton.OnClick += StartGame;
	}

	void OnDisable()
	{
		playButton.OnClick -= StartGame;
	}

	void StartGame()
	{
		playButton.gameObject.SetActive (false);
		Application.LoadLevel ("GamePLayScene");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
