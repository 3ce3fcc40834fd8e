/*
 * Adapts a toggle row: the Toggle on the row's root takes the bool value and the value-change
 * listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 开关行(如显示单位)：根物体带 Toggle，子物体 Label 为标签
    /// </summary>
    public class PopContainerToggle : PopContainerItem
    {
        public PopContainerToggle(GameObject gameObject) : base(gameObject)
        {
        }

        public Toggle toggle
        {
            get
            {
                return gameObject.GetComponent<Toggle>();
            }
        }

        /// <summary>
        /// Setting isOn from code fires onValueChanged when the value changes, so set the initial
        /// value before adding listeners.
        /// </summary>
        public override void setElement(bool value)
        {
            toggle.isOn = value;
        }

        /// <summary>
        /// 开关状态改变时调用
        /// </summary>
        public override void addListener(UnityAction<bool> unityAction)
        {
            toggle.onValueChanged.AddListener(unityAction);
        }
    }
}
