/*
 * Fills a name-keyed dictionary with two audio log entries through one reused variable, then logs
 * each key, path and topic.
 */
using UnityEngine;
using System.Collections.Generic;


public class Session002 : MonoBehaviour{
	
	audiolog myLog;

	private void Start(){
	
		Dictionary <string, audiolog> logDictionary = new Dictionary <string, audiolog>();
		
		myLog.audioFilePath = "intro.mp3";
		myLog.name = "Intro";
		myLog.logTopic = topic.PLAYER;
		// Add throws on a duplicate key, so the two names must differ.
		logDictionary.Add(myLog.name,myLog);
		
		myLog.audioFilePath = "second.mp3";
		myLog.name = "Second Log";
		myLog.logTopic = topic.ENVIRONMENT;
		logDictionary.Add(myLog.name,myLog);
		
		foreach (KeyValuePair<string,audiolog> log in logDictionary)
		{
			Debug.Log(log.Key + " " + log.Value.audioFilePath + "\n" + log.Value.logTopic);
		}
	
	}
	

	
}
