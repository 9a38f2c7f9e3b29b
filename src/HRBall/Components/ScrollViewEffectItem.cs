/*
 * Ties an object's visibility to ScrollViewEffectCamera.IsEnabled. Hide deactivates the object and
 * remembers it, and Restore reactivates only objects it hid, so ones already inactive stay
 * inactive. With DefaultLayer set, Start moves the object and all its descendants to the Default
 * layer.
 */
using UnityEngine;

namespace HRBall.Components
{
    public class ScrollViewEffectItem : MonoBehaviour
    {
        public bool ReplayOnEnable = false;

        public bool DefaultLayer = false;

        private bool hidden = false;

        private bool firstTime = true;

        /// <summary>
        /// Recurses depth-first so that every descendant gets the same layer.
        /// </summary>
        private void SetLayer(Transform t, int layer)
        {
            t.gameObject.layer = layer;
            foreach (Transform child in t)
            {
                SetLayer(child, layer);
            }
        }

        void Start()
        {
            if (DefaultLayer)
            {
                SetLayer(this.transform, LayerMask.NameToLayer("Default"));  
            }
        }

        void OnEnable()
        {
            if (firstTime)
            {
                firstTime = false;
            }
        }

        public void Hide()
        {
            if (gameObject.activeSelf)
            {
                hidden = true;
                gameObject.SetActive(false);
            }
        }

        public void Restore()
        {
            if (hidden)
            {
                gameObject.SetActive(true);
                hidden = false;
            }
        }
    }
}
