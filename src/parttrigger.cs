/*
 * When any collider enters, sets the named control to 1 on the current track or theme, then sets
 * that target's "status" parameter to 1. It returns without doing anything when there is no track
 * or no matching control.
 */
using UnityEngine;
using UnityEngine.UI;

public class parttrigger : MonoBehaviour
{
    public string partName;
    public bool isTrack;
    private int track;
    public Text text;
    private void OnTriggerEnter(Collider other)
    {
        var engine = ReactionalEngine.Instance.engine;
        if (isTrack)
        {
            track = engine.GetTrack();
        }
        else
        {
            track = engine.GetTheme();
        }
        if (track < 0)
            return;
        var control = engine.FindControl(track, partName);
        if (control < 0)
            return;
        engine.SetControlValue(track, control, 1.0);
        engine.SetParameterInt(track, engine.FindParameter(track, "status"), 1);
    }
}
