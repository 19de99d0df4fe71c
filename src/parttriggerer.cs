/*
 * Four seconds after start, creates a parttrigger for each theme control whose name contains
 * "part:". Each trigger is labelled with the text after that marker and spaced along negative x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class parttriggerer : MonoBehaviour
{
    public GameObject triggerPrefab;
    Dictionary<string, GameObject> partDict = new Dictionary<string, GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SpawnTriggers());

    }
    IEnumerator SpawnTriggers()
    {
        // Uses a fixed delay rather than a readiness check before reading the theme.
        yield return new WaitForSeconds(4.0f);
        var engine = ReactionalEngine.Instance.engine;
        var theme = engine.GetTheme();
        if (theme < 0)
            yield break;
        var numControls = engine.GetNumControls(theme);
        for (int n = 0; n < numControls; ++n)
        {
            var name = engine.GetControlName(theme, n);
            if (name.Contains("part:"))
            {
                // Takes the text after the first "part:", so "part: drums" gives " drums", keeping
                // the leading space.
                var ins = name.Split("part:")[1];
                GameObject o = Instantiate(triggerPrefab);
                parttrigger t = o.GetComponent< parttrigger>();
                t.partName = name;
                t.text.text = ins;
                t.isTrack = false;
                o.transform.parent = gameObject.transform;
                // Spacing uses the control index n, not the number of triggers made, so each
                // skipped control leaves a 5-unit gap.
                o.transform.Translate(new Vector3(-5*n,0,0));
                // Dictionary.Add throws if two controls share the same name.
                partDict.Add(name, o);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
