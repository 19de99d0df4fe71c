/*
 * Waits until play is allowed, then creates one slider for each theme control of type "parameter".
 * Each slider is labelled with the control name, preset to the control's current value, and placed
 * in a grid of columns four sliders tall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reactional;
using Reactional.Playback;

public class SpawnSliders : MonoBehaviour
{
    public GameObject sliderPrefab;
    /// <summary>
    /// Maps control names to a value and a type string, as returned by Theme.GetControls.
    /// </summary>
    Dictionary<string, (float, string)> sliders = new Dictionary<string, (float, string)>();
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
        sliders = Theme.GetControls();
        List<string> names = new List<string>();
        // Kept parallel to names, so values[i] is the value of the i-th name.
        List<float> values = new List<float>();
        foreach (var slide in sliders)
        {
            if (slide.Value.Item2 == "parameter") //slider
            {
                names.Add(slide.Key);
                values.Add(slide.Value.Item1);
            }
        }
        int i = 0;
        foreach (string name in names)
        {
            GameObject go = GameObject.Instantiate(sliderPrefab, gameObject.transform);
            go.GetComponent<SetControlSlider>().ControlName = name;
            go.GetComponent<SetControlSlider>().text.text = name;
            go.GetComponentInChildren<Slider>().value = values[i];
            int slidersPerColumn = 4; // You can adjust this as needed
            // Fills each column top to bottom before starting the next. For example, i = 5 gives
            // column 1, row 1, which places the slider at (4, -0.66).
            int columnIndex = i / slidersPerColumn;// Calculate the column index
            int rowIndex = i % slidersPerColumn;

            float xOffset = columnIndex * 4f; // Horizontal spacing between columns
            float yOffset = -rowIndex * 0.66f; // Vertical spacing between rows

            go.transform.localPosition = new Vector3(xOffset, yOffset, 0);
            i++;
        }
    }

}
