/*
 * Wraps a dropdown prefab as a GameItem. setElements fills its caption label, icon, option list
 * and per-option help strings from an XML node, then picks the starting entry. value exposes the
 * caption text and selectedIndex the chosen index, and saveXmlElement and loadXmlNode persist both
 * so a reloaded scene shows the same text. The dropdown field is only set inside setElements, so
 * setElements must run before value, selectedIndex, addListener or the save and load methods are
 * used.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class GameDropDown1 : GameItem
    {
        /// <summary>
        /// Assigned from the child named Dropdown in setElements and null until then.
        /// </summary>
        public Dropdown dropdown;
        public GameDropDown1(GameObject gameObject) : base(gameObject)
        {
        }
        public Text label1
        {
            get
            {
                return objTransform.Find("Label").GetComponent<Text>();
            }
        }
        public Image image
        {
            get
            {
                return objTransform.Find("Image").GetComponent<Image>();
            }
        }
        /// <summary>
        /// Stored on the DropdownCtrl found among the children, one entry per option. Without an
        /// OptionsHelps attribute, an array of nulls as long as the options is stored.
        /// </summary>
        string[] helpStrs
        {
            get
            {
                return objTransform.GetComponentInChildren<DropdownCtrl>().optionsHelpsStr;
            }
            set
            {
                objTransform.GetComponentInChildren<DropdownCtrl>().optionsHelpsStr = value;
            }
        }

        public override string value
        {
            get
            {
                return dropdown.captionText.text;
            }
            set
            {
                dropdown.captionText.text = value;
            }
        }

        public override int selectedIndex
        {
            get
            {
                return dropdown.value;
            }
            set
            {
                dropdown.value = value;
            }
        }

        public override void setElements(XmlNode node)
        {
            dropdown = objTransform.Find("Dropdown").GetComponent<Dropdown>();
            label1.text = node.Attributes["Label"].Value;
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            // Options are pipe-separated, so "Low|Mid|High" appends three entries in that order.
            string[] options = node.Attributes["Options"].Value.Split('|');
            foreach (string s in options)
            {
                dropdown.options.Add(new Dropdown.OptionData(s));
            }

            if (node.Attributes["OptionsHelps"] != null)
            {
                helpStrs = node.Attributes["OptionsHelps"].Value.Split('|');
            }
            else
            {
                helpStrs = new string[options.Length];
            }

            int index = 0;
            if (node.Attributes["SelectedIndex"] != null)
            {
                // An absent or unparsable SelectedIndex leaves index at 0, and the index must lie
                // within the options array.
                int.TryParse(node.Attributes["SelectedIndex"].Value, out index);
            }
            // Setting dropdown.value redraws the caption from the option list, so the caption text
            // is written after it.
            selectedIndex = index;
            value = options[index];
        }

        public override void addListener(UnityAction<int> unityAction)
        {
            dropdown.onValueChanged.AddListener(unityAction);
        }

        public override XmlElement saveXmlElement(XmlElement element)
        {
            element.SetAttribute("SelectedIndex", selectedIndex.ToString());
            element.SetAttribute("Value", value);
            return element;
        }

        public override void loadXmlNode(XmlNode node)
        {

            int index = 0;
            int.TryParse(node.Attributes["SelectedIndex"].Value, out index);
            selectedIndex = index;

            //缺少了这句话，会导致切换游戏后的下拉框显示数据出错
            value = node.Attributes["Value"].Value;
        }

    }
}
