/*
 * Debug buttons that log the screen aspect ratio, an integer sum beyond the int range, and a
 * property value.
 */
using UnityEngine;



public class Session001 : MonoBehaviour {



private int _importantNumber = 42;
	
private void OnGUI(){
	if (GUI.Button (new Rect(10,10,100,30), "Overflow")){		
		GenerateOverflow();
	}
	if (GUI.Button (new Rect(10,50,100,30), "AspectRatio")){
		AspectRatio();
	}
	if (GUI.Button (new Rect(10,90,100,30), "GetSet")){
		GetSet();
	}
}

void AspectRatio(){
	
	Debug.Log(((float)Screen.width /Screen.height).ToString());
}

void GenerateOverflow(){
	int bigVar = 1500000000;
	int bigVar2 = 1000000000;
	
	// 1,500,000,000 + 1,000,000,000 = 2,500,000,000, which exceeds int.MaxValue (2,147,483,647);
	// in an unchecked context it wraps to -1,794,967,296.
	int bigVar3 = bigVar + bigVar2;
	Debug.Log( bigVar3.ToString());
}

public int importantNumber{
	get{
		return _importantNumber;
	}
	set{
		_importantNumber = value;
		Debug.Log (importantNumber.ToString());
	}	
}

void GetSet(){

	Debug.Log (importantNumber.ToString());
}

}
