using UnityEngine;
using UnityEngine.UI;
using Reactional.Playback;

public class PrintInfo : MonoBehaviour
{
    public Text bpm;
    public Text currentBeat;
    public Text nextBeat;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The music system is queried only once playback is allowed; until then the labels keep
        // their previous text.
        if (Reactional.Setup.AllowPlay){
            bpm.text = MusicSystem.GetTempoBpm().ToString();
            currentBeat.text = MusicSystem.GetCurrentBeat().ToString("F2");
            nextBeat.text = MusicSystem.GetNextBeat(4, 0, true).ToString();
        }
    }
}
