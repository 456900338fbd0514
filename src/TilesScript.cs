using UnityEngine;

public class TilesScript : MonoBehaviour {

	public bool isEmpty;
	public tk2dSprite tileSprite;
	public Vector3 defaultPosition;
	// Use this for initialization
	void Start () {
		tileSprite = GetComponentInChildren<tk2dSprite> ();

		defaultPosition = transform.localPosition;
		isEmpty = true;
		MainGameScript.Instance.RegisterTile (this);
	}


	public static void testF()
	{

	}
	// Update is called once per frame
	void Update () {
	
	}
}
