/*
 * Start and Update have empty bodies, so this component adds no behaviour.
 */
using UnityEngine;
using Photon.Pun;

public class LevelChanger : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
