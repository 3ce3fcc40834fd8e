/*
 * Adapts an input row. setElements adds the optional InputType on top of the base label setup,
 * setElement(string) writes the field's text, and the string addListener hooks end of editing. The
 * input property finds the Input child on every access instead of caching it.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 输入行(如小数位数)：子物体 Label 为标签，子物体 Input 为输入框
    /// </summary>
    public class PopContainerInput : PopContainerItem
    {
        public PopContainerInput(GameObject gameObject) : base(gameObject)
        {
        }

        public InputField input
        {
            get
            {
                return objTransform.Find("Input").GetComponent<InputField>();
            }
        }

        public override void setElements(XmlNode node)
        {
            base.setElements(node);
            // InputType 可省略，省略时保持预制体的输入类型
            if (node.Attributes["InputType"] != null)
            {
                StaticFunctions.setInputType(input, node.Attributes["InputType"].Value);
            }
        }

        /// <summary>
        /// Setting text from code doesn't end an edit, so listeners added through addListener
        /// aren't called by it.
        /// </summary>
        public override void setElement(string value)
        {
            input.text = value;
        }

        /// <summary>
        /// 结束输入时调用，而不是每次按键
        /// </summary>
        public override void addListener(UnityAction<string> unityAction)
        {
            input.onEndEdit.AddListener(unityAction);
        }
    }
}
