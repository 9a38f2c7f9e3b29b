/*
 * Resets a UIScrollView to its start position whenever this component is enabled, stopping the
 * spring first. When Reset is called while the scroll view is inactive and enable-resets are off,
 * it re-arms ResetOnEnable for one enable only; OnEnable then turns it off again through the Once
 * flag.
 */
using UnityEngine;

namespace HRBall.Components
{
    /// <summary>
    /// 重置滑动视图的位置
    /// 如果激活时，滑动列表并没有被激活，则禁止激活事件(ResetOnEnable = false)
    /// 如需重新允许ResetOnEnable，激活ResetScrollPosition组件，调用Reset
    /// </summary>
    public class ResetScrollPosition : MonoBehaviour
    {
        public UIScrollView ScrollView;

        public bool ResetOnEnable = true;
        /// <summary>
        /// Once set, it stays true, so any later re-arming through Reset also lasts for a single
        /// enable.
        /// </summary>
        private bool Once = false;

        void Awake()
        {
            if (ScrollView == null)
            {
                ScrollView = GetComponent<UIScrollView>();
            }
        }

        void OnEnable()
        {
            if (ResetOnEnable)
            {
                ResetPosition();
                if (Once)
                {
                    ResetOnEnable = false;
                }
            }
        }

        void ResetPosition()
        {
            if (ScrollView != null)
            {
                // ScrollView设置了cs脚本，激活时会自动恢复ScrollView.contentPivot
                // 所以需要Disable
                ScrollView.DisableSpring();
                ScrollView.ResetPosition();
            }
        }

        /// <summary>
        /// An active scroll view is reset at once. An inactive one is left alone if ResetOnEnable
        /// is already on, since the next enable will reset it anyway.
        /// </summary>
        public void Reset()
        {
            if (ScrollView != null)
            {
                if (ScrollView.gameObject.activeInHierarchy)
                {
                    ResetPosition();
                }
                else if (!this.ResetOnEnable)
                {
                    Once = true;
                    ResetOnEnable = true;
                }
            }
        }
    }
}
