/*
 * Moves the player to the spawn points in turn, one point per call, copying both position and
 * rotation.
 */
using UnityEngine;

public class SpawnPoints : MonoBehaviour 
{
    public Transform[] points;
    public GameObject  player;
    private int spawnPointIndex = 0;
   
    public void RespawnPlayer()
    {
        player.transform.position = points [spawnPointIndex].position;
        player.transform.rotation = points [spawnPointIndex].rotation;
        // Advance and wrap: with three points, successive calls use indices 0, 1, 2, 0.
        spawnPointIndex++;
        spawnPointIndex = spawnPointIndex >= points.Length ? 0 : spawnPointIndex;

    }
}
