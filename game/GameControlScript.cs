using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class GameControlScript : MonoBehaviour
{
    // Whether the game runs as a trial: it does until the account tells it otherwise.
    public bool trial = true;

    public void SwitchTrialMode(bool on)
    {
        trial = on;
    }

    // The game is turned off while the login window covers it, and on again after it closes.
    public void DisableInSec(float seconds)
    {
        StartCoroutine(SetEnabled(false, seconds));
    }

    public void EnableInSec(float seconds)
    {
        StartCoroutine(SetEnabled(true, seconds));
    }

    IEnumerator SetEnabled(bool value, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        enabled = value;
    }
}
