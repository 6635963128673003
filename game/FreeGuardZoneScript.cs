/*
 * Flags rocks tagged ActiveRock as inside the zone while they overlap this object's trigger
 * collider, setting their inTheFGZ on entry and clearing it on exit.
 */
using System;
using UnityEngine;
[Serializable]
public class FreeGuardZoneScript : MonoBehaviour
{
    public GameControlScript gameController;
    public bool isActive = true;

    public void Start()
    {
        // If no object is tagged GameController, FindWithTag returns null and this line throws.
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameControlScript>();
    }

    public void Update() { }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ActiveRock")
        {
            // Each ActiveRock must carry a rockStats component.
            other.gameObject.GetComponent<rockStats>().inTheFGZ = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "ActiveRock")
        {
            other.gameObject.GetComponent<rockStats>().inTheFGZ = false;
        }
    }
}
