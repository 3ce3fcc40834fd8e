/*
 * Builds a whole scene from an XML TextAsset. It sets the title, then wires the header buttons for
 * help, return, settings, files, calculation and clearing, each only when the GameManager object
 * carries the matching control interface. It may show a prompt to resume auto-saved data. It then
 * instantiates one prefab per child of GameItems, wraps it in the GameItem type named by its Type
 * attribute, fills it with setElements and returns the items in document order. Each canvas child
 * that a branch looks up must exist whenever that branch runs.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using InterfaceClass;

namespace InterfaceClass
{
    public static class GameSceneFactory
    {
        /// <summary>
        /// Replaced on every call with the current canvas's main scroll area, so other code can
        /// reach it statically.
        /// </summary>
        public static ScrollRect scrollRect;
        public static GameItem[] createGameScene(String url)
        {
            // url is a Resources path without extension and must name a text asset that holds the
            // scene XML.
            TextAsset textAsset = Resources.Load(url, typeof(TextAsset)) as TextAsset;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(new StringReader(textAsset.text));

            //canvas相关初始化
            Transform canvasTransform = GameObject.Find("Canvas").transform;
            // The dimming cover is captured by the handlers that open and close the products
            // panel.
            GameObject cover = canvasTransform.Find("Cover").gameObject;
            scrollRect = canvasTransform.Find("MainContainer/ScrollRect").GetComponent<ScrollRect>();

            // The root must be a GameScene element, whose required Label attribute becomes the
            // title.
            XmlNode xmlNode = xmlDoc.SelectSingleNode("GameScene");

            //设置标题
            canvasTransform.Find("LogoContainer/Label").GetComponent<Text>().text = xmlNode.Attributes["Label"].Value;

            //设置帮助
            if (xmlNode.Attributes["HelpImage"] != null)
            {
                //GameManager会实现一个IHelpCtrl接口
                IHelpCtrl helpCtrl = GameObject.Find("GameManager").GetComponent<IHelpCtrl>();
                if (helpCtrl != null)
                {
                    // Created hidden under the canvas; the help button then flips its visibility
                    // on each click.
                    GameObject helpImage = addNewHelpImage(canvasTransform, xmlNode.Attributes["HelpImage"].Value);

                    Button helpBtn = canvasTransform.Find("LogoContainer/HelpBtn").GetComponent<Button>();
                    helpBtn.gameObject.SetActive(true);
                    helpBtn.onClick.AddListener(() =>
                    {
                        helpImage.SetActive(!helpImage.activeInHierarchy);
                    });
                    if (xmlNode.Attributes["HelpUrl"] != null)
                    {
                        GameManagerHelper.HelpUrl = xmlNode.Attributes["HelpUrl"].Value;
                    }
                    else
                    {
                        // Cleared when absent so a URL set by a previously built scene does not
                        // carry over to this one.
                        GameManagerHelper.HelpUrl = string.Empty;
                    }
                }
            }

            // GameManager is searched again for each interface, so it must exist whenever this
            // method runs.
            IReturnCtrl returnCtrl = GameObject.Find("GameManager").GetComponent<IReturnCtrl>();
            if (returnCtrl != null)
            {
                Button returnBtn = canvasTransform.Find("LogoContainer/ReturnBtn").GetComponent<Button>();
                // The return button calls the control's handler directly.
                returnBtn.onClick.AddListener(returnCtrl.returnBtnClicked);
            }

            ISetCtrl setCtrl = GameObject.Find("GameManager").GetComponent<ISetCtrl>();
            if (setCtrl != null)
            {

                Button setBtn = canvasTransform.Find("LogoContainer/SettingsBtn").GetComponent<Button>();
                // This handler only shows the settings panel; nothing here hides it.
                setBtn.onClick.AddListener(() =>
                {
                    GameObject settingPanel = canvasTransform.Find("SettingsContainer").gameObject;
                    if (!settingPanel.activeInHierarchy)
                    {
                        settingPanel.SetActive(true);
                    }
                });
            }


            ISaveCtrl saveCtrl = GameObject.Find("GameManager").GetComponent<ISaveCtrl>();
            if (saveCtrl != null)
            {
                // With a save control present, SaveSprite becomes a required attribute alongside
                // Label.
                saveCtrl.typeStr = xmlNode.Attributes["Label"].Value;
                saveCtrl.spriteStr = xmlNode.Attributes["SaveSprite"].Value;

                Button fileBtn = canvasTransform.Find("LogoContainer/FileBtn").GetComponent<Button>();

                Transform fileContainerTransform = canvasTransform.Find("FileContainer");
                Button openFileBtn = fileContainerTransform.Find("Content/OpenBtn").GetComponent<Button>();
                Button saveFileBtn = fileContainerTransform.Find("Content/SaveBtn").GetComponent<Button>();

                Button productsFileBtn = canvasTransform.Find("ProductsContainer/Btn").GetComponent<Button>();

                openFileBtn.onClick.AddListener(() =>
                {
                    Transform viewportTransform = canvasTransform.Find("ProductsContainer/ScrollRect/Content");
                    // Destroy takes effect at the end of the frame, so childCount stays fixed and
                    // indexing by i reaches every old product entry before the list is rebuilt.
                    for (int i = 0; i < viewportTransform.childCount; i++)
                    {
                        UnityEngine.Object.Destroy(viewportTransform.GetChild(i).gameObject);
                    }
                    // The file menu closes and the cover shows before the product list for opening
                    // files is recreated.
                    fileContainerTransform.gameObject.SetActive(false);
                    cover.SetActive(true);
                    ProductsItemFactory.createProductsItems(ProductsItemFactory.ProductsItemType.OpenFilesItem);
                });

                saveFileBtn.onClick.AddListener(() =>
                {
                    fileContainerTransform.gameObject.SetActive(false);
                    AlertWindow alertWindow = new AlertWindow(true);
                    alertWindow.setElementAndAddInput("<size=50>请输入文件名</size>\n" +
                        "该文件名将作为您对文件的标识，\n帮助您识别此文件\n", "Standard", null);
                    // The window's input is captured so its text is read only when the listener
                    // given to addListener2 fires, not when the dialog opens.
                    InputField input = alertWindow.gameObject.GetComponentInChildren<InputField>();
                    alertWindow.addListener2(() =>
                    {
                        saveCtrl.saveFile(input.text);
                        // Logs an analytics event after saving under the typed name.
                        Umeng.Analytics.Event("SaveFile");
                    });
                });

                productsFileBtn.onClick.AddListener(() =>
                {
                     // Closing the products panel also hides the cover that opening it showed.
                     canvasTransform.Find("ProductsContainer").gameObject.SetActive(false);
                     cover.SetActive(false);
                });

                fileBtn.onClick.AddListener(() =>
                {
                    Umeng.Analytics.Event("FileBtn");
                    // Only senior accounts reach the file menu; others get a purchase prompt whose
                    // first listener starts the purchase.
                    if (SettingParas.isSeniorAccount)
                    {
                        if (!fileContainerTransform.gameObject.activeInHierarchy)
                        {
                            fileContainerTransform.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        AlertWindow alertWindow = new AlertWindow(true);
                        alertWindow.setElement("打开保存为高级功能\n请先付费支持作者\n一次购买，永久使用", "购买");
                        alertWindow.setLabelBigSize();
                        alertWindow.addListener1(() =>
                        {
                            GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
                        });
                    }
                });
            }

            IAutoSaveCtrl autoSaveCtrl = GameObject.Find("GameManager").GetComponent<IAutoSaveCtrl>();
            // The resume prompt appears only when auto-save is on, an auto-save control is
            // present, no named file is loaded and an auto-save file exists. Its second listener
            // loads that file and its first starts a new one.
            if (SettingParas.isAutoSave && autoSaveCtrl != null && SettingParas.fileName == string.Empty)
            {
                if (autoSaveCtrl.isAutoFileExist)
                {
                    AlertWindow alertWindow = new AlertWindow(true);
                    alertWindow.setElement("是否载入上一次编辑的数据?");
                    alertWindow.setLabelBigSize();
                    alertWindow.addListener2(() =>
                    {
                        autoSaveCtrl.autoLoadFile();
                    });
                    alertWindow.addListener1(() =>
                    {
                        autoSaveCtrl.createNewFile();
                    });
                }
            }

            ICalculateCtrl calculateCtrl = GameObject.Find("GameManager").GetComponent<ICalculateCtrl>();
            if (calculateCtrl != null)
            {
                // Called once while building, before the calculate button is wired.
                calculateCtrl.setInstructElements();
                Button calculateBtn = canvasTransform.Find("MainContainer/CalculateBtn").GetComponent<Button>();
                calculateBtn.onClick.AddListener(() => calculateCtrl.calculateBtnClicked());
            }

            IClearCtrl clearCtrl = GameObject.Find("GameManager").GetComponent<IClearCtrl>();
            if (clearCtrl != null)
            {
                Button clearBtn = canvasTransform.Find("MainContainer/BottomContainer/ClearBtn").GetComponent<Button>();
                clearBtn.onClick.AddListener(clearCtrl.clearBtnClicked);
            }

            Transform contentTrans = GameObject.Find("Canvas").transform.Find("MainContainer/ScrollRect/Content");
            XmlNode gameItemsNode = xmlNode.SelectSingleNode("GameItems");
            if (gameItemsNode.Attributes["Spacing"] != null)
            {
                VerticalLayoutGroup vlayoutGroup = contentTrans.GetComponent<VerticalLayoutGroup>();
                float spacing = 10;
                // TryParse writes 0 when it fails, so Spacing="abc" gives 0 spacing, not the 10
                // set above. With no Spacing attribute, the prefab's own spacing stays.
                float.TryParse(gameItemsNode.Attributes["Spacing"].Value, out spacing);
                vlayoutGroup.spacing = spacing;
            }
            // ChildNodes counts every child node, so each child must be an element with a Type
            // attribute.
            XmlNodeList xmlNodeList = gameItemsNode.ChildNodes;
            int count = xmlNodeList.Count;
            GameItem[] gameItems = new GameItem[count];
            for (int i = 0; i < count; i++)
            {
                // The Type value doubles as the prefab name under Prefabs/GameItems, so "Input1"
                // loads Prefabs/GameItems/Input1 and wraps it in GameInput1. It must match one of
                // the cases below.
                string type = xmlNodeList[i].Attributes["Type"].Value;

                switch (type)
                {
                    case "Label1":
                        gameItems[i] = new GameLabel1(addNewItem(contentTrans, type));
                        break;
                    case "Input1":
                        gameItems[i] = new GameInput1(addNewItem(contentTrans, type));
                        break;
                    case "Input2":
                        gameItems[i] = new GameInput2(addNewItem(contentTrans, type));
                        break;
                    case "Input3":
                        gameItems[i] = new GameInput3(addNewItem(contentTrans, type));
                        break;
                    case "Inputs1":
                        gameItems[i] = new GameInputs1(addNewItem(contentTrans, type));
                        break;
                    case "Inputs2":
                        gameItems[i] = new GameInputs2(addNewItem(contentTrans, type));
                        break;
                    case "Dropdown1":
                        gameItems[i] = new GameDropDown1(addNewItem(contentTrans, type));
                        break;
                    case "Dropdown2":
                        gameItems[i] = new GameDropDown2(addNewItem(contentTrans, type));
                        break;
                    case "Empty1":
                        gameItems[i] = new GameEmpty1(addNewItem(contentTrans, type));
                        break;
                    case "Empty2":
                        gameItems[i] = new GameEmpty2(addNewItem(contentTrans, type));
                        break;
                    case "Empty3":
                        gameItems[i] = new GameEmpty3(addNewItem(contentTrans, type));
                        break;
                }
                // Each prefab is parented before its elements are set, so rows appear in the
                // content in XML order and each array index matches that order.
                gameItems[i].setElements(xmlNodeList[i]);
            }
            return gameItems;
        }

        /// <summary>
        /// Splits a dash-joined triple such as "12-30-45" or "-12--30-45" into {12, 30, 45} or
        /// {-12, -30, 45}; any part that fails to parse becomes 0, and fewer than three parts throws.
        /// </summary>
        public static Double[] getSexagesimalValues(string inputsValue)
        {
            Double[] values = new Double[3];
            String[] parts = StaticFunctions.splitInputsValue(inputsValue);
            for (int i = 0; i < 3; i++)
            {
                Double.TryParse(parts[i], out values[i]);
            }
            return values;
        }

        private static GameObject addNewHelpImage(Transform parent, String spriteName)
        {
            // A fresh help image is instantiated on each scene build.
            GameObject helpImage = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Others/HelpImage")) as GameObject;
            // worldPositionStays false keeps the prefab's own local layout under the canvas
            // instead of preserving its world position.
            helpImage.transform.SetParent(parent, false);
            helpImage.GetComponent<Image>().sprite = StaticFunctions.convertBytesToSprite("Pics/HelpImages/" + spriteName, ImageStyle.HelpImage);
            helpImage.SetActive(false);
            return helpImage;
        }
        private static GameObject addNewItem(Transform parent, String name)
        {
            GameObject item = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GameItems/" + name)) as GameObject;
            // Uses the same parenting rule as the help image, so each row keeps its prefab layout
            // inside the vertical content.
            item.transform.SetParent(parent, false);
            return item;
        }
    }
}
