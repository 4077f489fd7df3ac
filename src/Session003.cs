/*
 * Keeps two settings in settings.txt under the data folder: Start reads them and Space rewrites
 * the file. The file has a # header line and key:value lines.
 */
using UnityEngine;
using System.IO;



public class Session003 : MonoBehaviour{

	public string playerName;
	public float mouseSpeed;
	
	void Start(){
	
		LoadFromFile();
	
	}
	
	void Update(){
		if(Input.GetKeyDown("space")){
		
			SaveToFile();
		}
	
	}
	
	void SaveToFile(){
		
		using (StreamWriter streamSW = new StreamWriter(Application.dataPath + "/settings.txt")){
			
			streamSW.WriteLine("#Settings");
			streamSW.WriteLine("playerName:" + playerName);
			streamSW.WriteLine("mouseSpeed:" + mouseSpeed);
		}
			
			
		}
	
	void LoadFromFile(){
		
		using (StreamReader streamSR = new StreamReader(Application.dataPath + "/settings.txt")){
			string nextLine;
			while((nextLine = streamSR.ReadLine()) != null){

				// Empty lines and lines starting with # are skipped; keys the switch does not know
				// are ignored.
				if (nextLine.Length > 0 && nextLine.Substring(0,1) !="#"){
					string[] myStrings = nextLine.Split(':');
					
					switch(myStrings[0])
					{
						case "playerName":
							playerName = myStrings[1];
							break;
						case "mouseSpeed":
							float myFloat;
							// An unparsable number leaves mouseSpeed at its current value.
							if(float.TryParse(myStrings[1], out myFloat))
							{
									mouseSpeed = myFloat;
							}
							break;
						
					}
					}
				}
			}
		}
	}
