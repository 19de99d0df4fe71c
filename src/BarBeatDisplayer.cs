/*
 * Shows the current bar and beat index in a UI text. It subscribes to the engine's onBarBeat event
 * while enabled and unsubscribes when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarBeatDisplayer : MonoBehaviour
{
    public Text text;
    public ReactionalEngine reactional;
    void OnEnable()
    {
        if (reactional == null)
        {
            reactional = FindObjectOfType<ReactionalEngine>();
        }
        reactional.onBarBeat += UpdateBarBeat;
    }

    void OnDisable()
    {
        reactional.onBarBeat -= UpdateBarBeat;
    }

    void UpdateBarBeat(double offset, int bar, int beatIndex)
    {
        text.text = bar.ToString() + "  " + beatIndex.ToString();
    }
}
