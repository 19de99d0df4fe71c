/*
 * Waits until play is allowed, checking once a second, then creates one button for each theme
 * control whose type matches controlType. Each button keeps the raw control name for triggering.
 * Its label drops a "part: " prefix and turns commas into line breaks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Reactional;
using Reactional.Playback;

public class SpawnButtons : MonoBehaviour
{

    /// <summary>
    /// Maps each control name to a value and a type string, as returned by Theme.GetControls.
    /// </summary>
    Dictionary<string, (float, string)> buttons = new Dictionary<string, (float, string)>();
    public GameObject buttonPrefab;
    public string controlType;
      
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitForThemeStart());
        
    }


    IEnumerator WaitForThemeStart()
    {
        while (!Setup.AllowPlay)
        {
            yield return new WaitForSeconds(1.0f);
        }
        buttons = Theme.GetControls();
        List<string> names = new List<string>();
        foreach (var but in buttons)
        {
            if (but.Value.Item2 == controlType) //button
            {
                names.Add(but.Key);
            }
        }
        int i = 0;
        foreach (string name in names)
        {
                        
            string cleanName = name;
            if (name.StartsWith("part: "))
            {
                // Substring(6) removes exactly the six characters of "part: ".
                cleanName = name.Substring(6);
            }
            if (cleanName.Contains(","))
            {
                cleanName = cleanName.Replace(",", "\n");
            }
            GameObject go = GameObject.Instantiate(buttonPrefab, gameObject.transform);
            go.GetComponent<ButtonTrigger>().ControlName = name;
            go.GetComponent<ButtonTrigger>().text.text = cleanName;
            // Buttons are one unit apart along negative local x, so the third one sits at x = -2.
            go.transform.localPosition = new Vector3(-i, 0, 0);
            i++;
        }
    }

}
