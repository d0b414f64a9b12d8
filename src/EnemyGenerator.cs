/*
 * Spawns and tracks enemies around the player. Land and water enemies sit in separate lists, and
 * only the list for the player's current medium is refilled. StartGenerating fills it at once,
 * then reruns PlaceEnemies every checkInterval seconds. A medium switch refills straight away once
 * generation has begun. Each refill first prunes dead or destroyed entries, then spawns eligible
 * prefabs at random points in a flat ring until the count is met.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps enemyCount living enemies of the player's medium in a ring around the player.
/// </summary>
public class EnemyGenerator : MonoBehaviour {
	
	#region //-----Vars-----//
	public GameObject[] landEnemies;
	public GameObject[] waterEnemies;
	public int enemyCount = 4;
	public float minDistance = 15f;
	public float maxDistance = 30f;
	public float checkInterval = 1f;
	
	private List<Enemy> landPlaced = new List<Enemy>();
	private List<Enemy> waterPlaced = new List<Enemy>();
	private bool isOnWater = false;
	private bool isGenerating = false;
	#endregion
	
	#region //-----Private Methods-----//
	private void PlaceEnemies() {
		List<Enemy> placed = isOnWater ? waterPlaced : landPlaced;
		RemoveDead(placed);
		List<GameObject> prefabs = GetPrefabs(isOnWater ? waterEnemies : landEnemies);
		// Without this the loop below would index an empty list and throw, and no enemy could ever
		// raise the count.
		if(prefabs.Count == 0) return;
		
		Transform player = GameController.SharedController().player.transform;
		while(placed.Count < enemyCount) {
			GameObject prefab = prefabs[Random.Range(0, prefabs.Count)];
			float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
			float distance = Random.Range(minDistance, maxDistance);
			// The offset lies in the XZ plane at the player's height: angle 0 and distance 20 put
			// the enemy 20 units along +X.
			Vector3 position = player.position + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * distance;
			Quaternion rotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
			GameObject enemy = Instantiate(prefab, position, rotation);
			placed.Add(enemy.GetComponent<Enemy>());
		}
	}
	
	//--------Prefabs with an Enemy; in an adventure only its target types
	private List<GameObject> GetPrefabs(GameObject[] candidates) {
		List<GameObject> prefabs = new List<GameObject>();
		Constants.EnemyType[] targets = null;
		if(Controller.GetGameType() == Constants.GameType.kGameTypeAdventures) {
			targets = Controller.GetAdventure(Controller.GetAdventureLevel()).TargetType();
		}
		for(int i=0; candidates != null && i<candidates.Length; i++) {
			Enemy enemy = candidates[i] != null ? candidates[i].GetComponent<Enemy>() : null;
			if(enemy != null && (targets == null || System.Array.IndexOf(targets, enemy.type) >= 0)) {
				prefabs.Add(candidates[i]);
			}
		}
		return prefabs;
	}
	
	private void RemoveDead(List<Enemy> enemies) {
		// A destroyed Enemy compares equal to null in Unity, so enemies removed from the scene
		// drop out too.
		enemies.RemoveAll(enemy => enemy == null || enemy.State == Constants.EnemyState.kEnemyDead);
	}
	
	private void SetPlacement(bool water) {
		isOnWater = water;
		if(isGenerating) {
			PlaceEnemies();
		}
	}
	#endregion
	
	#region //-----Public Methods-----//
	public List<Enemy> Enemies {
		get {
			RemoveDead(landPlaced);
			RemoveDead(waterPlaced);
			List<Enemy> enemies = new List<Enemy>(landPlaced);
			enemies.AddRange(waterPlaced);
			return enemies;
		}
	}
	
	public void SetEnemyPlacementForWater() {
		SetPlacement(true);
	}
	
	public void SetEnemyPlacementForLand() {
		SetPlacement(false);
	}
	
	public void StartGenerating() {
		// This guard stops a second call from stacking another repeating invoke.
		if(isGenerating) return;
		isGenerating = true;
		PlaceEnemies();
		InvokeRepeating("PlaceEnemies", checkInterval, checkInterval);
	}
	#endregion
}
