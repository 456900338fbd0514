/*
 * Builds a level order once and stores it in PlayerPrefs under level_1 to level_238. Slots are
 * shuffled inside packs of seven: slots 1 to 7 take values 1 to 7, slots 8 to 14 take 8 to 14, and
 * so on up to 232 to 238. A draw is repeated until it differs from every earlier slot. The marker
 * stored under the randomize key keeps later starts from shuffling again, and ads are requested
 * with a delay either way.
 */
using UnityEngine;

public class RandomizeLevels : MonoBehaviour {
	private int[] vektor;
	private int random;
	private int uniqueFlag;	
	private int packId;	
	// Use this for initialization
	void Start () {
		AdsController.Instance.showAdsWithDelay ();
		if (PlayerPrefs.GetInt ("randomize") != 2113212157) {
			PlayerPrefs.SetInt("randomize",2113212157);

			vektor = new int[239];
			random = -1;
			uniqueFlag = -1;
			packId = 1;

			// Random.Range with ints excludes its maximum, so pack 1 draws from 1 to 7.
			for (int index = 1; index <= 238; index++) {
				do {
					uniqueFlag = 1;
					switch (packId) {
					case 1:
						random = Random.Range (1, 8);
						break;
					case 2:
						random = Random.Range (8, 15);
						break;
					case 3:
						random = Random.Range (15, 22);
						break;
					case 4:
						random = Random.Range (22, 29);
						break;
					case 5:
						random = Random.Range (29,  36);
						break;
					case 6:
						random = Random.Range (36,  43);
						break;
					case 7:
						random = Random.Range (43,  50);
						break;
					case 8:
						random = Random.Range (50,  57);
						break;
					case 9:
						random = Random.Range (57,  64);
						break;
					case 10:
						random = Random.Range (64,  71);
						break;
					case 11:
						random = Random.Range (71,  78);
						break;
					case 12:
						random = Random.Range (78,  85);
						break;
					case 13:
						random = Random.Range (85,  92);
						break;
					case 14:
						random = Random.Range (92,  99);
						break;
					case 15:
						random = Random.Range (99,  106);
						break;
					case 16:
						random = Random.Range (106,  113);
						break;
					case 17:
						random = Random.Range (113,  120);
						break;
					case 18:
						random = Random.Range (120,  127);
						break;
					case 19:
						random = Random.Range (127,  134);
						break;
					case 20:
						random = Random.Range (134,  141);
						break;
					case 21:
						random = Random.Range (141,  148);
						break;
					case 22:
						random = Random.Range (148,  155);
						break;
					case 23:
						random = Random.Range (155,  162);
						break;
					case 24:
						random = Random.Range (162,  169);
						break;
					case 25:
						random = Random.Range (169,  176);
						break;
					case 26:
						random = Random.Range (176,  183);
						break;
					case 27:
						random = Random.Range (183,  190);
						break;
					case 28:
						random = Random.Range (190,  197);
						break;
					case 29:
						random = Random.Range (197,  204);
						break;
					case 30:
						random = Random.Range (204,  211);
						break;
					case 31:
						random = Random.Range (211,  218);
						break;
					case 32:
						random = Random.Range (218,  225);
						break;
					case 33:
						random = Random.Range (225,  232);
						break;
					case 34:
						random = Random.Range (232,  239);
						break;
					}

					// Scans every earlier slot; vektor[0] is never written and stays 0, which no
					// draw can equal.
					for (int j = 0; j < index && uniqueFlag == 1; j++) {
						if (vektor [j] == random) {
							uniqueFlag = 0;
						}
					}
				} while (uniqueFlag != 1);
				
				vektor [index] = random;
				
				// After slots 7, 14 and so on, the next pack's range is used, so slot 8 draws from
				// 8 to 14.
				if (index % 7 == 0) {
					packId++;
				}
			}

			for (int k = 1; k <= 238; k++) {

				string cpStr="level_"+k.ToString();
				PlayerPrefs.SetInt(cpStr,vektor[k]);

				Debug.Log ("Level :" + k.ToString() + " = Random Level" + vektor [k].ToString ());
			}
		}
	}

	void showAd()
	{
		AdsController.Instance.showAds ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
