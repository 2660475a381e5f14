/*
 * Serializable min/max z range that Stair.SetPosition samples for one_chance spawns.
 */
using UnityEngine;

[System.Serializable]
public class OneChanceSpawnPosition {
	public float spawnMinPos;
	public float spawnMaxPos;
}
