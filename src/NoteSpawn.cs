/*
 * Places note prefabs at random, distinct spawn points. On the master client, Start copies
 * lezatoAmount and stenaAmount into counters. Update then spawns at most one note of each kind per
 * frame as a Photon scene object until both counters reach zero. On other clients the counters
 * stay 0, so only the master spawns. For example, lezatoAmount 3 with five points uses three
 * frames, picking from five, then four, then three remaining points.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

public class NoteSpawn : MonoBehaviour
{
    public GameObject[] noteLezato;
    public GameObject[] noteStena;

    int stena = 0;
    public int stenaAmount = 0;
    public Transform[] spawnStenaPosition;
    int spawnStena = 0;
    List<Transform> spawnStenaList;

    int lezato = 0;
    public int lezatoAmount = 0;
    public Transform[] spawnLezatoPosition;
    int spawnLezato = 0;
    List<Transform> spawnLezatoList;

    void Start()
    {
        // The lists are copies of the point arrays. Used points are removed so no point gets two
        // notes. Each amount must not exceed its number of points, or the list empties and
        // indexing it throws.
        spawnLezatoList = new List<Transform>(spawnLezatoPosition);
        spawnStenaList = new List<Transform>(spawnStenaPosition);
        if(PhotonNetwork.IsMasterClient)
        { 
            lezato = lezatoAmount;
            stena = stenaAmount;
        }
    }
    void Update()
    {
        if(lezato != 0)
        {
            lezato--;
            GameObject obj2 = noteLezato[Random.Range(0, noteLezato.Length)];

            spawnLezato = Random.Range(0, spawnLezatoList.Count);
            Vector3 pos2 = spawnLezatoList[spawnLezato].position;

            // The prefab is loaded by its name through Photon's prefab pool, and as a scene object
            // it belongs to the room rather than a player.
            PhotonNetwork.InstantiateSceneObject(obj2.name, pos2, Quaternion.identity, 0);
            spawnLezatoList.RemoveAt(spawnLezato);
        }
        if(stena != 0)
        {
            stena--;
            GameObject obj = noteStena[Random.Range(0, noteStena.Length)];

            spawnStena = Random.Range(0, spawnStenaList.Count);
            Vector3 pos = spawnStenaList[spawnStena].position;

            PhotonNetwork.InstantiateSceneObject(obj.name, pos, Quaternion.identity, 0);
            spawnStenaList.RemoveAt(spawnStena);
        }
    }
}
