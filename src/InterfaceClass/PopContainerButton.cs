/*
 * Wraps a button row so the factory can treat it as a PopContainerItem. The Button on the row's
 * root receives the plain click listener, while the bool and string overloads keep the base
 * class's empty behaviour.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 按钮行(如关于、更多应用、购买)：根物体带 Button，子物体 Label 为标签
    /// </summary>
    public class PopContainerButton : PopContainerItem
    {
        public PopContainerButton(GameObject gameObject) : base(gameObject)
        {
        }

        public Button button
        {
            get
            {
                return gameObject.GetComponent<Button>();
            }
        }

        public override void addListener(UnityAction unityAction)
        {
            button.onClick.AddListener(unityAction);
        }
    }
}
