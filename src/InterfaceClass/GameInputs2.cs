/*
 * Wraps a prefab with three input fields so one row edits a dash-joined triple. The caption, icon,
 * input type and per-field starting text come from XML in setElements. value joins the fields as
 * "a-b-c" and splits that string back, which is how the base Value attribute saves and restores
 * all three at once.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class GameInputs2 : GameItem
    {
        public GameInputs2(GameObject gameObject) : base(gameObject)
        {
        }

        /// <summary>
        /// The child searched for is Label, though its text comes from the Label1 attribute.
        /// </summary>
        public Text label1
        {
            get
            {
                return objTransform.Find("Label").GetComponent<Text>();
            }
        }
        public InputField input1
        {
            get
            {
                return objTransform.Find("Input1").GetComponent<InputField>();
            }
        }
        public InputField input2
        {
            get
            {
                return objTransform.Find("Input2").GetComponent<InputField>();
            }
        }
        public InputField input3
        {
            get
            {
                return objTransform.Find("Input3").GetComponent<InputField>();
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
                // For example, "-12", "30" and "45" read back as "-12-30-45".
                return input1.text + "-" + input2.text + "-" + input3.text;
            }
            // Needs at least three dash-separated parts, or indexing throws; a minus sign that
            // starts a field stays with it.
            set
            {
                string[] parts = StaticFunctions.splitInputsValue(value);
                input1.text = parts[0];
                input2.text = parts[1];
                input3.text = parts[2];
            }
        }
        public override void setElements(XmlNode node)
        {
            label1.text = node.Attributes["Label1"].Value;
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            // The same input type is applied to every field, and Text1, Text2 and Text3 are each
            // optional.
            if (node.Attributes["InputType"] != null)
            {
                string inputType = node.Attributes["InputType"].Value;
                StaticFunctions.setInputType(input1, inputType);
                StaticFunctions.setInputType(input2, inputType);
                StaticFunctions.setInputType(input3, inputType);
            }

            if (node.Attributes["Text1"] != null)
            {
                input1.text = node.Attributes["Text1"].Value;
            }

            if (node.Attributes["Text2"] != null)
            {
                input2.text = node.Attributes["Text2"].Value;
            }

            if (node.Attributes["Text3"] != null)
            {
                input3.text = node.Attributes["Text3"].Value;
            }
        }
    }
}
