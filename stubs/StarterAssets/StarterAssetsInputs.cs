// Stand-in for the starter assets' input component: the host sets the flags the player's input would.
using UnityEngine;

namespace StarterAssets
{
    public class StarterAssetsInputs : MonoBehaviour
    {
        public bool shoot;
        public bool switchgun;
    }
}
