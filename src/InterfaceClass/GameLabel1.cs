/*
 * Read-only caption row. setElements sets the label text and icon from XML, and value maps to the
 * label text. Saving adds nothing to the element and loading changes nothing, so a saved file
 * neither records nor restores this row.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class GameLabel1 : GameItem
    {
        public GameLabel1(GameObject gameObject) : base(gameObject)
        {
        }

        public Text label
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

        public override string value
        {
            get
            {
                return label.text;
            }
            set
            {
                label.text = value;
            }
        }
        public override void setElements(XmlNode node)
        {
            label.text = node.Attributes["Label"].Value;
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
        }

        public override XmlElement saveXmlElement(XmlElement element)
        {
            // The element is returned untouched, so no Value attribute is written for this row.
            return element;
        }

        public override void loadXmlNode(XmlNode node)
        {
            //什么都不做
        }
    }
}
