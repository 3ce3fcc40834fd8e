using System.Xml;
using UnityEngine;
using UnityEngine.Events;

namespace InterfaceClass
{
    /// <summary>
    /// 设置容器中的一行，包装实例化后的行预制体；子类把 setElement 和 addListiner
    /// 对应到自己的控件上，基类的方法什么也不做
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

        /// <summary>
        /// 按配置节点设置行的标签等内容
        /// </summary>
        public virtual void setElements(XmlNode node)
        {

        }

        public virtual void setElement(bool value)
        {

        }

        public virtual void setElement(string value)
        {

        }

        public virtual void addListiner(UnityAction unityAction)
        {

        }

        public virtual void addListiner(UnityAction<bool> unityAction)
        {

        }

        public virtual void addListiner(UnityAction<string> unityAction)
        {

        }
    }
}
