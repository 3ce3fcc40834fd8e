/*
 * Wraps a Unity Dropdown as a GameItem that is built from, saved to and restored from XML
 * attributes. setElements has to run first. It looks up the Dropdown child, fills the label, icon
 * and options, stores per-option help strings on the child DropdownCtrl and picks the starting
 * option. After that, value and selectedIndex read and write the caption text and the index.
 * saveXmlElement and loadXmlNode copy those two to and from the "SelectedIndex" and "Value"
 * attributes.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace InterfaceClass
{
    public class GameDropDown2:GameItem
    {
        public Dropdown dropdown;
        /// <summary>
        /// Not cached: every get or set searches the children for DropdownCtrl again and reads or
        /// writes its optionsHelpsStr.
        /// </summary>
        string[] helpStrs
        {
            get { return objTransform.GetComponentInChildren<DropdownCtrl>().optionsHelpsStr; }
            set { objTransform.GetComponentInChildren<DropdownCtrl>().optionsHelpsStr = value; }
        }

        public GameDropDown2(GameObject gameObject) : base(gameObject)
        {
        }

        public Text label1 { get { return objTransform.Find("Label").GetComponent<Text>(); } }

        public Image image { get { return objTransform.Find("Image").GetComponent<Image>(); } }

        public override string value
        {
            get { return dropdown.captionText.text; }
            set { dropdown.captionText.text = value; }
        }

        public override int selectedIndex
        {
            get { return dropdown.value; }
            set { dropdown.value = value; }
        }


        public override void setElements(XmlNode node)
        {
            // The only place in this class that assigns dropdown; value, selectedIndex,
            // addListener and saveXmlElement all read it.
            dropdown = objTransform.Find("Dropdown").GetComponent<Dropdown>();
            label1.text = node.Attributes["Label"].Value;
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            //生成选项
            var options = node.Attributes["Options"].Value.Split('|');
            // Options are appended without clearing the list, so "C15|C20" adds two entries and a
            // second call would add them again.
            foreach (var item in options)
            {
                dropdown.options.Add(new Dropdown.OptionData(item));
            }
            //存储帮助信息
            if (node.Attributes["OptionsHelps"] != null)
            {
                helpStrs = node.Attributes["OptionsHelps"].Value.Split('|');
            }
            else
            {
                // Without OptionsHelps the array still has one null slot per option, so lookups by
                // option index stay in range.
                helpStrs = new string[options.Length];
            }

            //选择默认选项
            var index = 0;
            if (node.Attributes["SelectedIndex"] != null)
            {
                // A missing attribute and a failed parse both leave index at 0.
                int.TryParse(node.Attributes["SelectedIndex"].Value, out index);
            }
            selectedIndex = index;
            // The caption is also written directly with the chosen option's text, not only set
            // through the index.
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
            var index = 0;
            int.TryParse(node.Attributes["SelectedIndex"].Value, out index);
            selectedIndex = index;
            // Both attributes are required here, and the caption comes from the saved text rather
            // than from the option list.
            value = node.Attributes["Value"].Value;
        }
    }
}
