/*
 * Puts a second camera over a UIWidget's screen area so objects on EffectLayer draw only inside
 * that widget's rectangle, over the UI camera. On Start, ResetCamera finds the widget, the UI
 * camera at "/UI Root/Camera" and an effect camera, creating a child one if none exists. It then
 * sets the effect camera's viewport rect, orthographic size and aspect from the widget's size.
 * IsEnabled switches that camera on or off and hides or restores every ScrollViewEffectItem below
 * this object to match.
 */
using Valvador.UI;
using UnityEngine;

namespace HRBall.Components
{
    public class ScrollViewEffectCamera : MonoBehaviour
    {
        [SerializeField]
        private Camera sourceCamera;
        [SerializeField]
        private Camera effectCamera;
        [SerializeField]
        private UIWidget widget;

        const string defaultEffectCameraName = "EffectCamera";

        /// <summary>
        /// A mask value of 1 has only bit 0 set, which is Unity's built-in Default layer.
        /// </summary>
        private static readonly LayerMask defaultEffectLayer = 1;

        [SerializeField]
        private LayerMask EffectLayer = defaultEffectLayer;

        /// <summary>
        /// Cameras render in increasing depth order, so depth 100 draws the effects after
        /// lower-depth cameras such as the UI camera.
        /// </summary>
        const int defaultEffectCameraDepth = 100;

        /// <summary>
        /// Reads false when there is no effect camera. The setter acts only on an actual change,
        /// and inactive items are included when effects are hidden or restored.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return effectCamera == null ? false : effectCamera.enabled;
            }
            set
            {
                if (effectCamera != null && effectCamera.enabled != value)
                {
                    effectCamera.enabled = value;

                    foreach (var effect in GetComponentsInChildren<ScrollViewEffectItem>(true))
                    {
                        if (value)
                        {
                            effect.Restore();
                        }
                        else
                        {
                            effect.Hide();
                        }
                    }
                }
            }
        }

    	void Start ()
    	{
            ResetCamera();
    	}

        /// <summary>
        /// Depends on the scene having "/UI Root/Camera"; if that object is missing, Find returns
        /// null and the GetComponent call throws.
        /// </summary>
        private Camera FindSourceCamera()
        {
            return GameObject.Find("/UI Root/Camera").GetComponent<Camera>();
        }

        /// <summary>
        /// Uses a Camera on the widget's own object if there is one; otherwise it makes a child
        /// camera at the widget's origin. sourceCamera must be set before this runs, because its
        /// clip planes are copied.
        /// </summary>
        private Camera CreateMissingEffectCamera()
        {
            var camera = widget.GetComponent<Camera>();
            if (camera == null)
            {
                var go = new GameObject(defaultEffectCameraName);
                go.transform.parent = widget.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                
                camera = go.AddComponent<Camera>();
                camera.cullingMask = EffectLayer;
                camera.orthographic = true;
                // Not clearing lets the effect camera draw on top of the frame the UI camera has
                // already rendered.
                camera.clearFlags = CameraClearFlags.Nothing;
                camera.farClipPlane = sourceCamera.farClipPlane;
                camera.nearClipPlane = sourceCamera.nearClipPlane;
                camera.depth = defaultEffectCameraDepth;
            }
            return camera;
        }

        /// <summary>
        /// The context menu entry lets the setup be rerun from the inspector.
        /// </summary>
        [ContextMenu("Execute")]
        public void ResetCamera()
        {
            if (widget == null)
            {
                widget = GetComponent<UIWidget>();
            }

            if (widget != null)
            {
                if (sourceCamera == null)
                {
                    sourceCamera = FindSourceCamera();
                }

                if (effectCamera == null)
                {
                    effectCamera = CreateMissingEffectCamera();
                }

                if (sourceCamera != null && effectCamera != null)
                {
                    var uiRoot = GameObject.Find("/UI Root").GetComponent<UIRoot>();

                    // For example, a 1920x1080 screen gives an aspect of 0.5625, and a
                    // manualHeight of 720 gives a virtual width of 1280. A 640x360 widget then
                    // gets a rect of 0.5 by 0.5, an orthographic size of 0.5 and an aspect of
                    // about 1.78.
                    var size = NGUITools.screenSize;

                    var aspect = size.y / size.x;

                    var manualHeight = uiRoot.manualHeight;
                    var virtureWidth = manualHeight / aspect;

                    // The rect starts at the widget's first world corner mapped to viewport space,
                    // so x and y are 0 to 1 fractions of the screen.
                    var srcPos = sourceCamera.WorldToViewportPoint(widget.worldCorners[0]);
                    var r = new Rect(
                        srcPos.x,
                        srcPos.y,
                        widget.width / virtureWidth,
                        (float)widget.height / manualHeight);
                    var orthographicSize = r.height;

                    var aspectRatio = (float)widget.width / widget.height;

                    // Each property is assigned only when it differs from the camera's current
                    // value.
                    if (r != effectCamera.rect)
                    {
                        effectCamera.rect = r;
                    }

                    if (orthographicSize != effectCamera.orthographicSize)
                    {
                        effectCamera.orthographicSize = orthographicSize;
                    }

                    if (aspectRatio != effectCamera.aspect)
                    {
                        effectCamera.aspect = aspectRatio;
                    }
                }
            }
        }
    }
}
