/*
 * Declares plain data shapes for use elsewhere: state enums for enemies and bees, a character
 * interface, and value structs pairing audio paths, player scores, and intro images with text.
 */
using UnityEngine;

public enum Enemystate { IDLE, SPOT, GETINRANGE, ATTACK, SEARCHPLAYER, GOHOME, INFECT, DIE, DEAD, STUNNED }

public interface ICharacter
{
	void SetAlignment();

	void SetHP();
}

public enum topic { PLAYER, NPC, ENVIRONMENT, STORYLINE, }

public struct audiolog
{
	public string audioFilePath;
	public string name;
	public topic logTopic;
}

public enum beeState { HEALTHY, HEALING, INFECTED, DEAD, }

public struct gridVector
{
	public float g1;
	public float g3;
}

/// <summary>
/// Highscore entry.
/// </summary>
public struct highscoreEntry
{
	public string playerName;
	public int scoreInStruct;
}

public struct introSlide
{
	public RenderTexture image;
	public string text;
}

/// <summary>
/// Start and Update are both empty, so attaching this component adds no behaviour.
/// </summary>
public class IntroDictionary : MonoBehaviour
{
		
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
