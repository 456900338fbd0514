/*
 * Keeps one object alive across scene loads via DontDestroyOnLoad and exposes it through Instance;
 * isAmazon is cleared in Start, and loadMainMenu opens the main menu.
 */
using UnityEngine;

public class ProjectPreferences : MonoBehaviour {

	private static ProjectPreferences instance;
	public bool isAmazon;

	public static ProjectPreferences Instance
	{
		get { 

			
			if(instance == null)
			{	
				Debug.LogError("PrjectPreferences instance does not exist");
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad (this);
	}
	// Use this for initialization
	void Start () {
		isAmazon = false;

	

	}

	public void loadMainMenu()
	{
		Application.LoadLevel ("MainMenuScene");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
