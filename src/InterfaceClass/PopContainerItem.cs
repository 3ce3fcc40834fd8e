/*
 * Base wrapper for one settings row, holding the instantiated row object; label and objTransform
 * are looked up on every access. Subclasses override only the setElement and addListener overloads
 * that fit their control. A call with the wrong value type, such as setElement(bool) on an input
 * row, silently does nothing.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 设置容器中的一行，包装实例化后的行预制体，子物体 Label 为标签；子类把 setElement 和
    /// addListener 对应到自己的控件上，基类的这些方法什么也不做
    /// </summary>
    public class PopContainerItem
    {
        public GameObject gameObject;
        public PopContainerItem(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
        public Transform objTransform
        {
            get
            {
                return gameObject.transform;
            }
        }

        public Text label
        {
            get
            {
                return objTransform.Find("Label").GetComponent<Text>();
            }
        }

        /// <summary>
        /// 按配置节点设置行的标签等内容
        /// </summary>
        public virtual void setElements(XmlNode node)
        {
            // Label is a required attribute. Without it Attributes["Label"] is null and reading
            // Value throws.
            label.text = node.Attributes["Label"].Value;
        }

        public virtual void setElement(bool value)
        {

        }

        public virtual void setElement(string value)
        {

        }

        public virtual void addListener(UnityAction unityAction)
        {

        }

        public virtual void addListener(UnityAction<bool> unityAction)
        {

        }

        public virtual void addListener(UnityAction<string> unityAction)
        {

        }
    }
}
