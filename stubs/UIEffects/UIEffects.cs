// Stand-in for the Coffee.UIEffects shine effect: a plain component the game switches on and off.
using UnityEngine;

namespace Coffee.UIEffects
{
    public class UIShiny : MonoBehaviour
    {
    }
}
