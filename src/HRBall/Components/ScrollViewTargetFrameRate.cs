/*
 * Raises Application.targetFrameRate while a UIDragScrollView is pressed, then hands the rate back
 * to UIManager once scrolling settles. It listens to NGUI's global UICamera.onPress only while
 * enabled. On release it starts Restore, which waits until the scroll view's momentum is zero and
 * any SpringPanel on it has stopped, then calls UIManager.Instance.UpdateTargetFrameRate.
 */
using System.Collections;
using Valvador.UI;
using UnityEngine;

namespace HRBall.Components
{
    public class ScrollViewTargetFrameRate : MonoBehaviour 
    {
        public int TargetFrameRate = 60;

        void OnEnable()
        {
            UICamera.onPress += ProcessPress;
        }

        void OnDisable()
        {
            UICamera.onPress -= ProcessPress;
        }

        private void ProcessPress(GameObject go, bool pressed)
        {
            var drag = go.GetComponent<UIDragScrollView>();
            if (drag != null)
            {
                // Cancels a restore still pending from an earlier release, so a new press keeps
                // the raised rate; it matches because Restore is started by the same name.
                StopCoroutine("Restore");

                if (pressed)
                {
                    // A rate already at or above the target is never lowered.
                    if (Application.targetFrameRate >= TargetFrameRate)
                    {
                        return;
                    }

                    Application.targetFrameRate = TargetFrameRate;
                }   
                else
                {
                    UIScrollView scrollView = drag.scrollView;
                    if (scrollView != null)
                    {
                        StartCoroutine("Restore", scrollView); 
                    }
                }
            }
        }

        private IEnumerator Restore(UIScrollView scrollView)
        {
            while (scrollView.currentMomentum != Vector3.zero)
            {
                yield return new WaitForEndOfFrame();
            }
             
            SpringPanel springPanel = scrollView.GetComponent<SpringPanel>();
            if (springPanel != null)
            {
                // The do-while waits at least one frame before checking whether the spring is
                // still running.
                do
                {
                    yield return new WaitForEndOfFrame();
                } while (springPanel.enabled);
            }

            UIManager.Instance.UpdateTargetFrameRate();
        }
    }
}
