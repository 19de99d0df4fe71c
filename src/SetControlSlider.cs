/*
 * Write-only property that forwards every assigned value to the theme control named by
 * ControlName.
 */
using UnityEngine;
using UnityEngine.UI;
using Reactional.Playback;

public class SetControlSlider : MonoBehaviour
{

    public float SetControlValue
    {
        set
        {
            Theme.SetControl(ControlName,value, true);
        }
    }
    public string ControlName;
    public Text text;
}
