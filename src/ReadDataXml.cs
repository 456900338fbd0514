/*
 * Holds the song list parsed from the "songs" resource and stores coin and level counts in
 * PlayerPrefs as scaled values. Awake sets the shared instance, then Start parses the songs and
 * hands control to the main menu.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class ReadDataXml : MonoBehaviour
{
	private static ReadDataXml instance;
	
	public List<SongsStruct> songs = new List<SongsStruct>();

	public bool isLoaded = false;

	/// <summary>
	/// Logs an error but still returns null if no Awake has run yet.
	/// </summary>
	public static ReadDataXml Instance
	{
		get
		{
			if(instance == null)
			{
				Debug.LogError("ReadDataXml instance does not exist");
			}
			
			return instance;
		}
	}

	void Awake()
	{
		instance = this;

		DontDestroyOnLoad(this);
	}

	void Start()
	{
		readSongsXml();
	}

	public void readSongsXml()
	{
		TextAsset txt = (TextAsset)Resources.Load("songs");
		XmlDocument doc = new XmlDocument();
		if(txt)
		{
			doc.LoadXml(txt.text);

			XmlNodeList nl = doc.GetElementsByTagName("song_data");
		
			// Each song_data element becomes one entry; a missing child leaves that field unset.
			foreach(XmlNode node in nl)
			{
				XmlNodeList nlChilds = node.ChildNodes;

				SongsStruct ps = new SongsStruct();

				foreach(XmlNode nd in nlChilds)
				{
					if(nd.Name == "answer")
					{
						ps.answer = nd.InnerText.ToUpper();
					}

					if(nd.Name == "second_answer")
					{
						ps.secondAnswer = nd.InnerText.ToUpper();
					}

					if(nd.Name == "type")
					{
						ps.type = nd.InnerText.ToUpper();
					}
				}

				songs.Add(ps);
			}

			Debug.Log("XML LOADED");

			// Runs only after every song has been added.
			ProjectPreferences.Instance.loadMainMenu();
		}
		else
		{
			Debug.LogError("XML LOAD ERROR");
		}
	}

	public void readUserDataXml()
	{
		
	}
	
	
	public void saveCoinsCountToXml(int coinsCount)
	{
		// Five coins are stored as 5 * 1313 + 13 = 6578.
		PlayerPrefs.SetInt("coins", coinsCount * 1313 + 13);

		MainGameScript.Instance.setCoinsLabel();
	}

	public void saveLevelToXml(int level)
	{
		PlayerPrefs.SetInt("level", level * 131313 + 13);
	}


	public int getCoinsCount()
	{
		int res_int = PlayerPrefs.GetInt("coins");

		// A stored value not of that form, such as 100, reads as zero coins.
		if((res_int - 13) % 1313 != 0)
		{
			return 0;
		}
		else
		{
			return (res_int - 13) / 1313;
		}
	}

	public int getLevel()
	{
		int res_int = PlayerPrefs.GetInt("level");
		
		if((res_int - 13) % 131313 != 0)
		{
			return 0;
		}
		else
		{
			return (res_int - 13) / 131313;
		}
	}

	public int getRandomLevel()
	{
		// An absent key reads as 0, so this returns -1.
		int rI = PlayerPrefs.GetInt("level_" + (getLevel() + 1));
		
		rI -= 1;

		Debug.Log("GET LEVEL INDEX = " + rI);

		return rI;
	}
	
	// Update is called once per frame
	void Update()
	{	
		
	}
}
