/*
 * Connects a prefab with one input field, a caption, a unit label and an icon to the GameItem
 * hooks. setElements configures all of them from one XML node, and value is the field's text,
 * which the base saveXmlElement and loadXmlNode keep in a Value attribute. The unit label is
 * hidden at build time when SettingParas.isShowUnit is off and can be toggled later with
 * setUnitLbActive.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class GameInput3 : GameItem
    {
        public GameInput3(GameObject gameObject) : base(gameObject)
        {
        }

        /// <summary>
        /// Every accessor searches the children by name each time it is read.
        /// </summary>
        public Text label1
        {
            get
            {
                return objTransform.Find("Label1").GetComponent<Text>();
            }
        }
        public Text label2
        {
            get
            {
                return objTransform.Find("Label2").GetComponent<Text>();
            }
        }
        public InputField input
        {
            get
            {
                return objTransform.Find("Input").GetComponent<InputField>();
            }
        }
        public Image image
        {
            get
            {
                return objTransform.Find("Image").GetComponent<Image>();
            }
        }
        public override string value
        {
            get
            {
                return input.text;
            }
            set
            {
                input.text = value;
            }
        }

        public override void setElements(XmlNode node)
        {
            // Label1, Label2 and SpriteName must be present; InputType and Text may be omitted.
            label1.text = node.Attributes["Label1"].Value;
            label2.text = node.Attributes["Label2"].Value;
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            if (node.Attributes["InputType"] != null)
            {
                StaticFunctions.setInputType(input, node.Attributes["InputType"].Value);
            }

            if (node.Attributes["Text"] != null)
            {
                input.text = node.Attributes["Text"].Value;
            }

            if (!SettingParas.isShowUnit)
            {
                label2.gameObject.SetActive(false);
            }
        }

        public override void setUnitLbActive(bool isActive)
        {
            label2.gameObject.SetActive(isActive);
        }

        public override void addListener(UnityAction<string> unityAction)
        {
            // Fires with the field's final text when editing ends.
            input.onEndEdit.AddListener(unityAction);
        }

        public override void setElementSpecialSize()
        {
            // Enlarges only the unit label, fixing both its size and its auto-fit ceiling at 40.
            label2.fontSize = 40;
            label2.resizeTextMaxSize = 40;
        }
    }
}
