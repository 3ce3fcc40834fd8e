/*
 * Reads a scene configuration XML from Resources. For each PopItem it instantiates the prefab
 * named by Type under the settings panel, wraps it in the matching PopContainerItem subclass, and
 * lets that subclass fill itself from the node. The returned array keeps document order, and
 * callers then set values and listeners through the base-class overloads.
 */
using System.IO;
using System.Xml;
using UnityEngine;

namespace InterfaceClass
{
    /// <summary>
    /// 按场景配置文件中的 PopItems 节点生成设置容器中的各行
    /// </summary>
    public static class PopContainerFactory
    {
        /// <summary>
        /// url 为 Resources 下不带扩展名的路径；PopItems 是 GameScene 的子节点
        /// (与 GameItems 或 MainItems 并列)。每个 PopItem 生成一行，放入
        /// Canvas/SettingsContainer/Panel，按文档顺序返回
        /// </summary>
        public static PopContainerItem[] createPopItems(string url)
        {
            // Resources.Load gives null for a missing asset, so textAsset is null and the text
            // access throws.
            TextAsset textAsset = Resources.Load(url, typeof(TextAsset)) as TextAsset;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(new StringReader(textAsset.text));

            // Every row is parented to this one panel, in document order, which also becomes the
            // rows' sibling order.
            Transform panelTransform = GameObject.Find("Canvas").transform.Find("SettingsContainer/Panel");

            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("GameScene/PopItems/PopItem");
            int count = xmlNodeList.Count;
            PopContainerItem[] popItems = new PopContainerItem[count];
            for (int i = 0; i < count; i++)
            {
                // Type 与 Prefabs/PopItems 下的预制体同名
                string type = xmlNodeList[i].Attributes["Type"].Value;
                // Only these three types are handled. Any other Type leaves popItems[i] null, and
                // setElements below then throws.
                switch (type)
                {
                    case "Toggle":
                        popItems[i] = new PopContainerToggle(addNewItem(panelTransform, type));
                        break;
                    case "Input":
                        popItems[i] = new PopContainerInput(addNewItem(panelTransform, type));
                        break;
                    case "Button":
                        popItems[i] = new PopContainerButton(addNewItem(panelTransform, type));
                        break;
                }
                // This is a virtual call, so an Input row also applies its InputType here.
                popItems[i].setElements(xmlNodeList[i]);
            }
            return popItems;
        }

        /// <summary>
        /// SetParent 传 false，保持预制体自身的布局
        /// </summary>
        private static GameObject addNewItem(Transform parent, string name)
        {
            GameObject item = Object.Instantiate(Resources.Load("Prefabs/PopItems/" + name)) as GameObject;
            item.transform.SetParent(parent, false);
            return item;
        }
    }
}
