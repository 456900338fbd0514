/*
 * Shows the current level's artist and song answers and slides them into place once the level is
 * passed.
 */
using UnityEngine;


public class AnswerPanelScript : MonoBehaviour {

	public tk2dTextMesh artistText;
	public tk2dTextMesh songText;

	// Use this for initialization
	void Start () {
		artistText.text = string.Empty;
		songText.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame until songs have loaded while the artist text is still empty, so the
		// texts are filled only once.
		if (ReadDataXml.Instance.songs.Count != 0 && artistText.text == string.Empty) {
			if (ReadDataXml.Instance.songs[ReadDataXml.Instance.getRandomLevel()].type == "ARTIST") {
				artistText.text = ReadDataXml.Instance.songs[ReadDataXml.Instance.getRandomLevel()].answer;
				songText.text = ReadDataXml.Instance.songs[ReadDataXml.Instance.getRandomLevel()].secondAnswer;
			}else{
				artistText.text = ReadDataXml.Instance.songs[ReadDataXml.Instance.getRandomLevel()].secondAnswer;
				songText.text = ReadDataXml.Instance.songs[ReadDataXml.Instance.getRandomLevel()].answer;
			}
		}

		if (MainGameScript.Instance.isPassed) {
			// Each frame moves the artist text right and the song text left by 0.25 while the
			// artist x is at most 0; from -1 this takes five frames and ends at 0.25.
			if (artistText.transform.localPosition.x <= 0) {
				Vector3 artistPos = artistText.transform.localPosition;
				Vector3 songPos = songText.transform.localPosition;

				artistPos.x += 0.25f;
				songPos.x -= 0.25f;

				artistText.transform.localPosition = artistPos;
				songText.transform.localPosition = songPos;

			}
		}

	}
}
