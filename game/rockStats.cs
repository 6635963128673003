using System;
using UnityEngine;
[Serializable]
public class rockStats : MonoBehaviour
{
    // Set by FreeGuardZoneScript while the rock is in the free guard zone.
    public bool inTheFGZ;
}
