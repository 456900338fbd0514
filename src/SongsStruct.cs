/*
 * Holds one level's answer, second answer and type label, each empty by default.
 */
using UnityEngine;

public class SongsStruct {
	
	public string answer;
	public string secondAnswer;
	public string type;

	// Use this for initialization
	public SongsStruct () {
		answer = string.Empty;
		secondAnswer = string.Empty;
		type = string.Empty;
	
	}



}
