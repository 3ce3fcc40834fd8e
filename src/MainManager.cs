/*
 * Runs the start scene: it reads a menu tree from an XML config in Resources and shows one item
 * object per child of the current node. Around these items it manages the navigation bar and the
 * settings, help, products and more-apps panels. currentNode and items are the shared state:
 * loadNext moves down into a node, while returnBtnClicked and the Escape key move up, each
 * destroying the current items before creating new ones. Awake loads the item sprites and saved
 * preferences before Start looks up controls and builds the first items. Only one alert window is
 * open at a time, because assigning lastWindow destroys the previous one.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using InterfaceClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 起始场景管理组件
/// </summary>
public class MainManager : MonoBehaviour
{
    //单例模式
    public static MainManager mainManager;
    /// <summary>
    /// 用于区分包名
    /// </summary>
    public string storeName;

    /// <summary>
    /// 当然容器中item的item的数量
    /// </summary>
    public int itemsCount { get { return items.Length; } }

    #region 预加载图片

    /// <summary>
    /// Loaded in Awake from Resources, which replaces anything assigned in the Inspector.
    /// </summary>
    public Sprite itemAImage;
    public Sprite itemBImage;
    public Sprite itemDImage;

    #endregion

    #region 控件引用

    /// <summary>
    /// item父容器
    /// </summary>
    Transform itemParent;

    /// <summary>
    /// 导航标题
    /// </summary>
    Text logoLb;

    /// <summary>
    /// 返回按钮
    /// </summary>
    Button returnBtn;

    /// <summary>
    /// 帮助按钮
    /// </summary>
    Button helpBtn;

    /// <summary>
    /// 设置按钮
    /// </summary>
    Button moreBtn;

    Button openBtn;

    GameObject cover;

    GameObject settingsContainer;

    GameObject helpInstructionsContainer;

    GameObject productsContainer;

    GameObject moreAppsContainer;

    #endregion

    #region 功能性成员

    /// <summary>
    /// 当前显示的所有item容器
    /// </summary>
    MainSceneItem[] items;

    /// <summary>
    /// 设置容器中所有项
    /// </summary>
    PopContainerItem[] popItems;

    AlertWindow m_lastWindow;

    /// <summary>
    /// 当前弹出的窗口，赋新值时销毁之前的窗口
    /// </summary>
    AlertWindow lastWindow
    {
        get
        {
            return m_lastWindow;
        }
        set
        {
            if (m_lastWindow != null)
            {
                // Replacing the window closes the old one first; assigning null also closes it.
                m_lastWindow.destroy2();
            }
            m_lastWindow = value;
        }
    }

    /// <summary>
    /// 当前所在的xml节点
    /// </summary>
    XmlNode currentNode;

    #endregion

    void Awake()
    {
        mainManager = this;
        itemAImage = StaticFunctions.getSpriteInResources("Pics/UIPics/MainSceneItemAImage");
        itemBImage = StaticFunctions.getSpriteInResources("Pics/UIPics/MainSceneItemBImage");
        itemDImage = StaticFunctions.getSpriteInResources("Pics/UIPics/MainSceneItemDImage");
        SettingParas.loadPlayerPrefs();
    }

    void Start()
    {
        // Logs an analytics event and starts the analytics session, using storeName as the channel
        // id.
        Umeng.Analytics.Event("MainScene");
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", storeName);
        AndroidStatusBar.statusBarState = AndroidStatusBar.States.TranslucentOverContent;
        AndroidStatusBar.dimmed = true;

        #region 获取控件引用
        // Every lookup below goes by a fixed name under the object called "Canvas", so a renamed
        // UI object leaves a null reference here.
        var canvas = GameObject.Find("Canvas").transform;
        cover = canvas.Find("Cover").gameObject;
        itemParent = canvas.Find("ItemParent");
        logoLb = canvas.Find("LogoContainer/Label").GetComponent<Text>();
        returnBtn = canvas.Find("LogoContainer/ReturnBtn").GetComponent<Button>();
        helpBtn = canvas.Find("LogoContainer/HelpBtn").GetComponent<Button>();
        moreBtn = canvas.Find("LogoContainer/MoreBtn").GetComponent<Button>();
        openBtn = canvas.Find("LogoContainer/OpenBtn").GetComponent<Button>();
        moreAppsContainer = canvas.Find("MoreAppsContainer").gameObject;
        settingsContainer = canvas.Find("SettingsContainer").gameObject;
        helpInstructionsContainer = canvas.Find("HelpInstructionsContainer").gameObject;
        productsContainer = canvas.Find("ProductsContainer").gameObject;
        #endregion

        moreAppsContainer.transform.Find("Btn").GetComponent<Button>().onClick.AddListener(moreAppsBtnClicked);
        productsContainer.transform.Find("Btn").GetComponent<Button>().onClick.AddListener(delegate
        {
            productsContainer.SetActive(false);
            cover.SetActive(false);
        });
        helpInstructionsContainer.transform.Find("Btn").GetComponent<Button>().onClick.AddListener(delegate
        {
            helpInstructionsContainer.SetActive(false);
            cover.SetActive(false);
        });

        // Builds the first items and sets currentNode, which Update reads when Escape is pressed.
        createMainSceneItems();

        popItems = PopContainerFactory.createPopItems("Xmls/MainSceneConfig");
        // The config must yield at least three pop items, and their order fixes which one is
        // About, More apps and Purchase.
        popItems[0].addListener(popItems1Clicked);
        popItems[1].addListener(popItems2Clicked);
        popItems[2].addListener(popItems3Clicked);

        createMoreAppsContainer();

        returnBtn.onClick.AddListener(returnBtnClicked);
        helpBtn.onClick.AddListener(helpBtnClicked);
        moreBtn.onClick.AddListener(moreBtnClicked);
        openBtn.onClick.AddListener(openBtnClicked);
    }

    void Update()
    {
        // On Android the back button arrives as Escape: at the root it asks to quit, and anywhere
        // else it goes up one level.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentNode.Name == "MainItems")
            {
                addQuitWindow();
            }
            else
            {
                returnBtnClicked();
            }
        }
    }

    /// <summary>
    /// 返回上一级
    /// </summary>
    public void returnBtnClicked()
    {
        // Attributes are read by position: the root's title is its first attribute and every other
        // node's title is its third, so attribute order in the config matters.
        setCurrentNode(currentNode.ParentNode);
        if (currentNode.Name == "MainItems")
        {
            logoLb.text = currentNode.Attributes[0].Value;
        }
        else
        {
            logoLb.text = currentNode.Attributes[2].Value;
        }
        destroyAllItems();
        showChildItems(currentNode);
    }

    void moreBtnClicked()
    {
        if (!settingsContainer.activeInHierarchy)
        {
            settingsContainer.SetActive(true);
        }
    }

    void openBtnClicked()
    {
        if (!SettingParas.isSeniorAccount)
        {
            // Non-senior users get a purchase prompt, and the method returns before any file list
            // is shown.
            lastWindow = new AlertWindow(true);
            lastWindow.setElement("打开保存为高级功能\n请先付费支持作者\n一次购买，永久使用", "购买");
            lastWindow.setLabelBigSize();
            lastWindow.addListener1(delegate
            {
                GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
            });
            return;
        }
        clearChildren(productsContainer.transform.Find("ScrollRect/Content"));
        cover.SetActive(true);
        ProductsItemFactory.createProductsItems(ProductsItemFactory.ProductsItemType.OpenFilesItem);
    }

    void helpBtnClicked()
    {
        clearChildren(helpInstructionsContainer.transform.Find("ScrollRect/Content"));
        cover.SetActive(true);
        ProductsItemFactory.createProductsItems(ProductsItemFactory.ProductsItemType.HelpInstructionsItem);
    }

    /// <summary>
    /// 销毁容器下所有子物体
    /// </summary>
    void clearChildren(Transform content)
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink during the
        // loop and every child is visited.
        for (int i = 0; i < content.childCount; i++)
        {
            Destroy(content.GetChild(i).gameObject);
        }
    }

    void addQuitWindow()
    {
        // All panels are hidden first so that none of them covers the quit dialog.
        settingsContainer.SetActive(false);
        helpInstructionsContainer.SetActive(false);
        moreAppsContainer.SetActive(false);
        productsContainer.SetActive(false);
        lastWindow = new AlertWindow(true);
        lastWindow.setElement("确定退出本软件吗？");
        lastWindow.setLabelBigSize();
        lastWindow.addListener2(quitBtnClicked);
    }

    void quitBtnClicked()
    {
        Application.Quit();
    }

    /// <summary>
    /// 根据配置文件生成起始item
    /// </summary>
    void createMainSceneItems()
    {
        // duration is 0 only while this first set of items is made, and is restored to 0.5
        // afterwards.
        SettingParas.duration = 0;
        var textAsset = (TextAsset)Resources.Load("Xmls/MainSceneConfig", typeof(TextAsset));
        var doc = new XmlDocument();
        doc.Load(new StringReader(textAsset.text));
        currentNode = doc.SelectSingleNode("GameScene/MainItems");
        showChildItems(currentNode);
        SettingParas.duration = 0.5f;
    }

    /// <summary>
    /// 为节点的所有子节点生成item
    /// </summary>
    void showChildItems(XmlNode node)
    {
        var childNodes = node.ChildNodes;
        var count = childNodes.Count;
        // A new array replaces the old one on every call; a child with an unknown Type leaves a
        // null entry.
        items = new MainSceneItem[count];
        for (int i = 0; i < count; i++)
        {
            // Delays are staggered by position: with delayInterval 0.1, the third child (i = 2)
            // gets 0.2.
            items[i] = createItem(childNodes[i], i * SettingParas.delayInterval);
        }
    }

    void destroyAllItems()
    {
        // Reads the size of the current items array, so this must run before showChildItems
        // replaces it; the reverse order would destroy the new items instead.
        var count = itemsCount;
        for (int i = 0; i < count; i++)
        {
            Destroy(items[i].obj);
        }
    }

    public MainSceneItem createItem(XmlNode node, float delayTime)
    {
        // Every child node must have a Type attribute; values other than A to D give null.
        switch (node.Attributes["Type"].Value)
        {
            case "A":
                return new MainSceneItemA(node, delayTime);
            case "B":
                return new MainSceneItemB(node, delayTime);
            case "C":
                return new MainSceneItemC(node, delayTime);
            case "D":
                return new MainSceneItemD(node, delayTime);
            default:
                return null;
        }
    }

    public GameObject addNewItem()
    {
        var obj = Instantiate((GameObject)Resources.Load("Prefabs/Others/MainSceneItem"));
        // Passing false for worldPositionStays makes the new object take its layout from
        // itemParent.
        obj.transform.SetParent(itemParent, false);
        return obj;
    }

    /// <summary>
    /// 进入下一级
    /// </summary>
    public void loadNext(XmlNode node)
    {
        setCurrentNode(node);
        // Uses the third attribute as the title, as returnBtnClicked does for every non-root node.
        logoLb.text = node.Attributes[2].Value;
        destroyAllItems();
        showChildItems(node);
    }

    void setCurrentNode(XmlNode node)
    {
        currentNode = node;
        // The return button is hidden only at the root node, where Escape asks to quit instead.
        if (currentNode.Name == "MainItems")
        {
            returnBtn.gameObject.SetActive(false);
        }
        else
        {
            returnBtn.gameObject.SetActive(true);
        }
    }

    void createMoreAppsContainer()
    {
        // The more-apps list is filled once at startup; popItems2Clicked only shows the panel
        // again.
        ProductsItemFactory.createProductsItems(ProductsItemFactory.ProductsItemType.MoreAppsItem);
    }

    void moreAppsBtnClicked()
    {
        moreAppsContainer.SetActive(false);
        cover.SetActive(false);
    }

    /// <summary>
    /// 关于
    /// </summary>
    void popItems1Clicked()
    {
        settingsContainer.SetActive(false);
        lastWindow = new AlertWindow(true);
        lastWindow.setElement("<size=56>混凝土大师 v1.1.0</size>\n新浪官方微博: 示例作者\n邮箱:author@mail.example\n欢迎联系作者，提出您的意见或疑问", "前往官方微博");
        lastWindow.addListener1(aboutWindowBtn1Clicked);
    }

    /// <summary>
    /// 更多应用
    /// </summary>
    void popItems2Clicked()
    {
        settingsContainer.SetActive(false);
        cover.SetActive(true);
        moreAppsContainer.SetActive(true);
        // Moves the list content back to its start position each time the panel opens.
        moreAppsContainer.GetComponentInChildren<ScrollRect>().content.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 购买或打赏
    /// </summary>
    void popItems3Clicked()
    {
        settingsContainer.SetActive(false);
        // Senior accounts get a thank-you window whose button offers another tip, while other
        // users go straight to purchase.
        if (SettingParas.isSeniorAccount)
        {
            lastWindow = new AlertWindow(true);
            lastWindow.setElement("<size=56>谢谢您的支持</size>\n我们将继续以专业和诚意为您服务！\n也可以再次打赏，请我喝一杯12元的咖啡哦~", "再次打赏");
            lastWindow.addListener1(delegate
            {
                GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnRewardBtnClicked();
            });
        }
        else
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
        }
    }

    void aboutWindowBtn1Clicked()
    {
        // Logs an analytics event before opening officialUrl.
        Umeng.Analytics.Event("Weibo");
        Application.OpenURL(SettingParas.officialUrl);
    }
}
