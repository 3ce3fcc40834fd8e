/*
 * Base for every scene row. It holds the row's GameObject and supplies default, mostly empty hooks
 * that the row types override. Here value and selectedIndex are plain stored properties.
 * saveXmlElement and loadXmlNode round-trip value through a Value attribute.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class GameItem
    {
        public GameObject gameObject;
        public GameItem(GameObject gameObject)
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

        //有些incon上配的文字，存储数值需要以'-'连接的，
        //例如仪器属性中心赤经包含3个项。
        //为了区分此类连接情况，用value get/set
        public virtual string value
        {
            get;
            set;
        }
        public virtual int selectedIndex
        {
            get;
            set;
        }


        public virtual void setElements(XmlNode node)
        {

        }

        /// <summary>
        /// Shows or hides the whole row with its children.
        /// </summary>
        public virtual void setActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public virtual XmlElement saveXmlElement(XmlElement element)
        {
            // Overrides that replace value with UI text save that text here.
            element.SetAttribute("Value", value);
            return element;
        }

        public virtual void loadXmlNode(XmlNode node)
        {
            // The node must carry a Value attribute, which saveXmlElement writes.
            value = node.Attributes["Value"].Value;
        }

        public virtual void addListener(UnityAction<int> unityAction)
        {

        }

        public virtual void addListener(UnityAction<string> unityAction)
        {

        }

        public virtual void setUnitLbActive(bool isActive)
        {

        }

        //方便设置标签使用特殊大小，用于计量单位
        public virtual void setElementSpecialSize()
        {

        }
    }
}
