/*
 * Clears a first-time flag on the first OnEnable and does nothing on later enables.
 */
namespace HRBall.Components
{
    using UnityEngine;

    public class ReplayEffectOnEnable : MonoBehaviour
    {
        private bool firstTime = true;

        void OnEnable()
        {
            if (this.firstTime)
            {
                this.firstTime = false;
            }
        }
    }
}
