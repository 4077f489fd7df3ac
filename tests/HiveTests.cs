/*
 * Checks the hive a stage generates. The stage 1 test covers the room count, the two-way exit
 * links between rooms, a single level exit away from the centre, items, bees, enemies registered
 * in their rooms, carried health and camera placement. A seeded stage 9 run checks that no two
 * rooms share a spot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HiveTests : World {

	[Fact]
	public void StageOneBuildsALinkedHiveWithItsContents() {
		Logic.playerHealthOnLevelLoad = 70;
		LoadHive();
		GameObject[] rooms = GameObject.FindGameObjectsWithTag("HexRoom");
		Assert.Equal(6, rooms.Length);
		Assert.NotEmpty(Logic.activeExits);
		foreach (var pair in Logic.activeExits) {
			// Exits are stored in both directions, so looking up the value gives back the key, and
			// the two ends lie in different rooms.
			Assert.Equal(pair.Key, Logic.activeExits[pair.Value]);
			Assert.NotEqual(pair.Key.transform.parent, pair.Value.transform.parent);
			Assert.True(pair.Key.collider.enabled);
		}
		GameObject[] exits = Engine.SceneObjects().Where(go => go.name == "LevelExit(Clone)").ToArray();
		Assert.Single(exits);
		// The level exit is off the origin horizontally, so it is not in the central room.
		Assert.NotEqual(Vector3.zero, new Vector3(exits[0].transform.position.x, 0, exits[0].transform.position.z));
		Assert.Contains(Engine.SceneObjects(), go => go.GetComponent<scrItem>() != null);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Bee"));
		Assert.True(rooms.Sum(r => r.GetComponent<scrRoom>().sickBeesInThisRoom) >= 1);
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("EnemySmall")) {
			Assert.Contains(enemy, enemy.GetComponent<AEnemyTemplate>().room.GetComponent<scrRoom>().enemiesInThisRoom);
		}
		Assert.Equal(70, Player.playerHealth);
		Assert.Equal(new Vector3(0, 2.41f, 0), GameObject.Find("Main Camera").transform.position);
		Transform map = GameObject.Find("Map Camera").transform;
		float size = map.GetComponent<Camera>().orthographicSize;
		foreach (GameObject room in rooms) {
			// Every room centre plus a 0.87 margin has to fit within the map camera's orthographic
			// size on both axes.
			Assert.True(Mathf.Max(System.Math.Abs(room.transform.position.x - map.position.x), System.Math.Abs(room.transform.position.z - map.position.z)) + 0.87f <= size);
		}
	}

	[Fact]
	public void ALongWalkOverUsedSpotsPlacesNoRoomOnAnother() {
		// A fixed seed makes the generation repeatable. Stage 9 builds 30 rooms against 6 on stage
		// 1.
		UnityEngine.Random.seed = 5;
		Logic.stage = 9;
		LoadHive();
		GameObject[] rooms = GameObject.FindGameObjectsWithTag("HexRoom");
		Assert.Equal(30, rooms.Length);
		// Two rooms closer than 0.1 count as placed on the same spot.
		Assert.DoesNotContain(rooms, a => rooms.Any(b => b != a && Vector3.Distance(a.transform.position, b.transform.position) < 0.1f));
	}
}
