/*
 * Sets this object's Camera aspect to Width/Height (16/9, about 1.78, by default) once in Awake,
 * only while enabled, also in edit mode.
 */
using UnityEngine;


namespace HRBall.Components
{
    [ExecuteInEditMode]
    public class CameraAspect : MonoBehaviour
    {
        public float Width = 16.0f;
        public float Height = 9.0f;

        public CameraAspect()
        {

        }

        void Awake()
        {
            if (this.enabled)
            {
                this.GetComponent<Camera>().aspect = Width/Height;
            }
        }

        void Update()
        {
        }
    }
}
