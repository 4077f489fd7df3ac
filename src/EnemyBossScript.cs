using UnityEngine;

/// <summary>
/// The queen of the Boss scene: her death completes the stage.
/// </summary>
public class EnemyBossScript : AEnemyTemplate {
	
	// The scene load that follows removes the boss.
	protected override void Remove () {
		GameObject.Find("GameLogic").GetComponent<scrBeehive>().StageComplete();
	}
}
