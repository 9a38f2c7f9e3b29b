/*
 * A component holding one Fadable flag, true by default.
 */
using UnityEngine;

namespace HRBall.Components
{
    public class LayerOptions : MonoBehaviour
    {
        public bool Fadable = true;

        public LayerOptions()
        {

        }
    }
}
