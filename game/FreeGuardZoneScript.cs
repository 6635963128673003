using System;
using UnityEngine;
[Serializable]
public class FreeGuardZoneScript : MonoBehaviour
{
    public GameControlScript gameController;
    public bool isActive;

    public FreeGuardZoneScript()
    {
        isActive = true;
    }

    public void Start()
    {
        gameController = null;
        // The scene must hold an object tagged GameController carrying GameControlScript, or this
        // throws.
        gameController = ((GameControlScript)GameObject.FindWithTag("GameController").GetComponent("GameControlScript"));
    }

    public void Update() { }

    public void OnTriggerEnter(Collider other)
    {
        // Only ActiveRock stones are marked; exit clears it, so the flag tracks current presence.
        if (other.tag == "ActiveRock")
        {
            rockStats nRock = null;
            nRock = ((rockStats)other.gameObject.GetComponent("rockStats"));
            nRock.inTheFGZ = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "ActiveRock")
        {
            rockStats nRock = null;
            nRock = ((rockStats)other.gameObject.GetComponent("rockStats"));
            nRock.inTheFGZ = false;
        }
    }

    public void Main() { }
}
