using UnityEngine;


public class MainmenuScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}



	// Update is called once per frame
	void Update () {

		if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyUp (KeyCode.Escape)) {
			Application.Quit(); // back button (esc) in Android
			
		}


	}
}
