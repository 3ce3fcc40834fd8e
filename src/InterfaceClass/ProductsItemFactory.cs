/*
 * Fills one of three list containers under the Canvas; createProductsItems picks the builder by
 * type. Saved files come from XML files in persistentDataPath, while help entries and other apps
 * come from XML text assets in Resources. Each entry instantiates a Prefabs/Others prefab into the
 * container's ScrollRect/Content and sets its labels. Entries are only ever appended, so calling a
 * builder twice lists everything twice. Opening a saved file sets SettingParas.fileName and
 * GameManagerHelper.ScriptName, then loads GameScene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 生成列表容器中的项：已保存的文件、使用帮助、更多应用
    /// </summary>
    public static class ProductsItemFactory
    {
        public enum ProductsItemType
        {
            /// <summary>
            /// 已保存的文件，放入 ProductsContainer 并显示该容器
            /// </summary>
            OpenFilesItem,

            /// <summary>
            /// 使用帮助，放入 HelpInstructionsContainer 并显示该容器
            /// </summary>
            HelpInstructionsItem,

            /// <summary>
            /// 更多应用，放入 MoreAppsContainer，容器保持隐藏
            /// </summary>
            MoreAppsItem
        }

        public static void createProductsItems(ProductsItemType type)
        {
            Transform canvasTransform = GameObject.Find("Canvas").transform;
            switch (type)
            {
                case ProductsItemType.OpenFilesItem:
                    createOpenFilesItems(canvasTransform.Find("ProductsContainer"));
                    break;
                case ProductsItemType.HelpInstructionsItem:
                    createHelpInstructionsItems(canvasTransform.Find("HelpInstructionsContainer"));
                    break;
                case ProductsItemType.MoreAppsItem:
                    createMoreAppsItems(canvasTransform.Find("MoreAppsContainer"));
                    break;
            }
        }

        /// <summary>
        /// persistentDataPath 下根节点为 SaveFile 的 xml 文件各生成一项，按保存时间从新到旧；
        /// 点击一项进入其场景并载入该文件
        /// </summary>
        private static void createOpenFilesItems(Transform container)
        {
            Transform content = container.Find("ScrollRect/Content");

            // 键为文件名，值为文件的 SaveFile 根节点
            List<KeyValuePair<string, XmlNode>> files = new List<KeyValuePair<string, XmlNode>>();
            // Every .xml file is parsed. One whose root isn't SaveFile is skipped, but a malformed
            // file throws from Load and stops the whole listing.
            foreach (string path in Directory.GetFiles(Application.persistentDataPath, "*.xml"))
            {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, DTDs or external entities that a file references are not
                // fetched.
                xDoc.XmlResolver = null;
                xDoc.Load(path);
                XmlNode saveNode = xDoc.SelectSingleNode("SaveFile");
                if (saveNode != null)
                {
                    // The key is the bare file name, such as "a.xml", with no directory.
                    files.Add(new KeyValuePair<string, XmlNode>(Path.GetFileName(path), saveNode));
                }
            }

            // Date 为保存时的 DateTime.ToFileTime 值，越大越新
            files.Sort((a, b) => getDate(b.Value).CompareTo(getDate(a.Value)));

            // Items are added in the order the sort just made, where comparing b to a puts larger
            // Dates first: Dates 200 and 100 list the 200 file first. A missing or non-numeric
            // Date makes the sort fail.
            foreach (KeyValuePair<string, XmlNode> file in files)
            {
                string fileName = file.Key;
                XmlNode saveNode = file.Value;
                // Type selects the game manager: Type "X" gives the script name "GameManagerX".
                string scriptName = "GameManager" + saveNode.Attributes["Type"].Value;
                // FromFileTime converts to local time, so the label shows the save time in the
                // device's time zone.
                DateTime date = DateTime.FromFileTime(getDate(saveNode));

                GameObject item = addNewItem(content, "OpenFileItem");
                item.transform.Find("Label1").GetComponent<Text>().text = saveNode.Attributes["FileName"].Value;
                item.transform.Find("Label2").GetComponent<Text>().text = saveNode.Attributes["TypeStr"].Value;
                item.transform.Find("Label3").GetComponent<Text>().text = date.ToString("yyyy-MM-dd HH:mm");
                item.transform.Find("Image").GetComponent<Image>().sprite =
                    StaticFunctions.getSpriteInResources("Pics/UIPics/" + saveNode.Attributes["SpriteStr"].Value);
                // The lambda captures fileName and scriptName, which are declared inside the loop,
                // so each item opens its own file.
                item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // loadFile 直接把文件名接在 persistentDataPath 后面
                    SettingParas.fileName = "/" + fileName;
                    GameManagerHelper.ScriptName = scriptName;
                    SceneManager.LoadScene("GameScene");
                });
            }

            // The container is shown only after all items are added, even when the list is empty.
            container.gameObject.SetActive(true);
        }

        /// <summary>
        /// 由 Xmls/HelpInstructions 的每个 Item(Title, Text) 生成一项
        /// </summary>
        private static void createHelpInstructionsItems(Transform container)
        {
            Transform content = container.Find("ScrollRect/Content");
            // Every Item needs both Title and Text; a missing attribute throws.
            foreach (XmlNode node in loadItemNodes("Xmls/HelpInstructions", "HelpInstructions/Item"))
            {
                GameObject item = addNewItem(content, "HelpInstructionItem");
                item.transform.Find("Label1").GetComponent<Text>().text = node.Attributes["Title"].Value;
                item.transform.Find("Label2").GetComponent<Text>().text = node.Attributes["Text"].Value;
            }

            container.gameObject.SetActive(true);
        }

        /// <summary>
        /// 由 Xmls/MoreApps 的每个 App(Name, Text, Url) 生成一项，点击打开其网址
        /// </summary>
        private static void createMoreAppsItems(Transform container)
        {
            Transform content = container.Find("ScrollRect/Content");
            foreach (XmlNode node in loadItemNodes("Xmls/MoreApps", "MoreApps/App"))
            {
                string url = node.Attributes["Url"].Value;

                GameObject item = addNewItem(content, "MoreAppsItem");
                item.transform.Find("Label1").GetComponent<Text>().text = node.Attributes["Name"].Value;
                item.transform.Find("Label2").GetComponent<Text>().text = node.Attributes["Text"].Value;
                // url is a local declared inside the loop, so each item's lambda opens its own
                // address.
                item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Application.OpenURL(url);
                });
            }
        }

        private static long getDate(XmlNode saveNode)
        {
            // Date must be a whole number that fits in a long, or Parse throws.
            return long.Parse(saveNode.Attributes["Date"].Value);
        }

        private static XmlNodeList loadItemNodes(string url, string xpath)
        {
            // A missing resource gives a null textAsset, and the text access throws.
            TextAsset textAsset = Resources.Load(url, typeof(TextAsset)) as TextAsset;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(new StringReader(textAsset.text));
            return xmlDoc.SelectNodes(xpath);
        }

        /// <summary>
        /// SetParent 传 false，保持预制体自身的布局
        /// </summary>
        private static GameObject addNewItem(Transform parent, string name)
        {
            // The type is fully qualified because the file also imports System, where Object would
            // be ambiguous.
            GameObject item = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Others/" + name)) as GameObject;
            item.transform.SetParent(parent, false);
            return item;
        }
    }
}
