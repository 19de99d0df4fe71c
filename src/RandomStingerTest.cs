/*
 * Plays a random stinger: it gathers the names of all theme controls whose type is "stinger", logs
 * each, does nothing if there are none, and otherwise sets one chosen at random.
 */
using System.Collections.Generic;
using Reactional.Playback;
using UnityEngine;

public class RandomStingerTest : MonoBehaviour
{
    public void OnStingerButton() {
        var controls = Theme.GetControls();
        List<string> stingers = new List<string>();

        foreach(KeyValuePair<string, (float value, string type)> controlKvp in controls) {
            if(controlKvp.Value.type == "stinger") {

                Debug.Log(controlKvp.Key);
                stingers.Add(controlKvp.Key);
            }
        }

        if (stingers.Count == 0) return;

        Theme.SetControl(stingers[Random.Range(0,stingers.Count)]);
    }
}
