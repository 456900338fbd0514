using UnityEngine;

/// <summary>
/// One keyboard letter; it registers itself with MainGameScript in Start.
/// </summary>
public class KeyboardButtonScript : MonoBehaviour {

	[HideInInspector]
	public tk2dSprite button;

	Vector3 defaultPosition; 	//дефолтные координаты и scale буквы клавиатуры
	[HideInInspector]
	public tk2dTextMesh buttonText = null;

	[HideInInspector]
	public bool isCharacter; 	//содержит ли текст буквы клавиатуры

	[HideInInspector]
	public bool isRandomChar;	//является ли буква клавиатуры случайной

	[HideInInspector]
	public bool isOnTile;		//находится ли буква клавиатуры на потенциальном или фиксированном месте ответа

	[HideInInspector]
	public int indexOfTile;		//индекс потенциального места для данной буквы

	[HideInInspector]
	public int indexOfAnswerCharacter; //индекс места фиксации данной буквы

	[HideInInspector]
	public bool isDeleted; 		//удаленная буква (нельзя перекинуть в пределы зоны ответа и звес¤ть обратно)

	[HideInInspector]
	public bool isHinted; 		//помеченная буква проведенным хинтом "Открыть букву" (можно только отменить хинт "открыть букву")



	[HideInInspector] 			//коллайдер кнопки буквы клавиатуры
	 Transform colliderTransform;

	public Transform ColliderTransform{
		get {return colliderTransform;}
	}

	// Use this for initialization
	void Start () {
		isOnTile = false;
		isCharacter = false;
		isDeleted = false;
		isHinted = false;
		// -1 means the letter is on no tile and in no answer slot.
		indexOfTile = -1;
		indexOfAnswerCharacter = -1;

		button = GetComponent<tk2dSprite>();
		// Local position saved once at Start; setDefaultPosition returns the letter here.
		defaultPosition = button.transform.localPosition;

		colliderTransform = button.transform;

		// Registration comes last, after button and colliderTransform are set.
		MainGameScript.Instance.RegisterButton (this);
	}

	public void setCharacter(string str){

		// The text mesh is looked up again on every call; Commit applies the new text to the mesh.
		buttonText = button.GetComponentInChildren<tk2dTextMesh>();
		buttonText.text = str;
		buttonText.Commit();

	}
	public string getCharacter(){

		buttonText = button.GetComponentInChildren<tk2dTextMesh>();
		return buttonText.text;

	}

	/// <summary>
	/// Only x and y are scaled; z keeps its value.
	/// </summary>
	public void setScale(float sf){
		Vector3 newScale = button.transform.localScale;
		newScale.x = sf;
		newScale.y = sf;
		button.transform.localScale = newScale;
	}

	/// <summary>
	/// Uses world position and tile scale, while setDefaultPosition uses local position and scale
	/// 1.
	/// </summary>
	public void setPosition(Vector3 pos){
		button.transform.position = pos;
		setScale(MainGameScript.Instance.scaleForTiles);
	}

	public void setDefaultPosition(){
		button.transform.localPosition = defaultPosition;
		setScale (1f);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
