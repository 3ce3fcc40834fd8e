/*
 * Runs a calculator screen whose XML-built input rows are parsed into an
 * Algorithm.BeamBendingDesign sheet, calculated, and shown as a summary or, in an enlarged view,
 * as a full report. Start finds the UI, builds the rows, and loads a saved file or the default
 * visibility. Only then does it attach the two dropdown listeners that show the custom material
 * and cover rows. calculate reads rows by fixed index, and saveFile and loadFile map Item nodes to
 * rows in the same order. The extend button alternates between its two handlers, and mode tells
 * the return button which view is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InterfaceClass;
using DG.Tweening;
using System.Text;
using System.Xml;

public class GameManager121 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl  //定义类继承GameManager接口
{
    /// <summary>
    /// Rows are addressed by fixed index, so their order must match both the layout XML and the
    /// save files.
    /// </summary>
    private GameItem[] items;    //输入处理文件的数组属性
    private PopContainerItem[] popItems;    //输入文件的数组属性
    private string currentName; //判断现在场景名称
    private SceneMode m_mode;    //模式属性
    public SceneMode mode
    {
        get
        {
            return m_mode;
        }
        set
        {
            m_mode = value;
        }
    }        //当前模式 
    private Button extendBtn;   //拓展按钮
    private Image extendBtnImage;   //拓展按钮图片
    private Sprite[] sprites;   //拓展按钮图片数组
    private GameObject scrollRect;  //卷动对象
    private GameObject calculateBtn;    //计算按钮对象
    private Text resultLb;  //常规计算结果文本
    private Text bigResultLb;   //放大计算结果文本
    private string m_typeStr;
    public string typeStr
    {
        get
        {
            return m_typeStr;
        }
        set
        {
            m_typeStr = value;
        }
    }
    private string m_spriteStr;
    public string spriteStr
    {
        get
        {
            return m_spriteStr;
        }
        set
        {
            m_spriteStr = value;
        }
    }

    void Start()    //Start运行时
    {
        Umeng.Analytics.Event("纯弯梁配筋");
        currentName = "121";   //获取当前场景名称
        //拓展界面
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        scrollRect = mainContainer.Find("ScrollRect").gameObject;
        calculateBtn = mainContainer.Find("CalculateBtn").gameObject;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();
        bigResultLb = mainContainer.Find("BigRersultLb").GetComponent<Text>();

        sprites = new Sprite[2];
        sprites[0] = StaticFunctions.getSpriteInResources("Pics/UIPics/ExtendBtnImage");
        sprites[1] = StaticFunctions.getSpriteInResources("Pics/UIPics/ShrinkBtnImage");
        extendBtn = mainContainer.Find("BottomContainer/Button").GetComponent<Button>();
        extendBtnImage = mainContainer.Find("BottomContainer/Button/Image").GetComponent<Image>();
        //输入界面构造
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Called on row 4, the row calculate reads as M, before any saved values are loaded.
        items[4].setElementSpecialSize();
        loadFile(SettingParas.fileName); //加载文件
        // Attached after loading, so loadFile syncs visibility itself by calling the handlers.
        items[12].addListener((value) => { dropdown2Changed(value); });
        items[15].addListener((value) => { dropdown3Changed(value); });
        extendBtn.onClick.AddListener(extendBtnClicked);  //拓展按钮对象按下后响应切换事件

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListener((value) => { settingsToggles1Changed(value); });
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListener((str) => { settingsInputEnded(str); });
    }

    public void returnBtnClicked() //返回按钮，返回主菜单或缩小计算结果
    {
        // In the enlarged view this returns to the input screen instead of leaving the scene.
        if (mode == SceneMode.InputData)
        {
            SceneManager.LoadScene("MainScene");    //跳转到MainScene主菜单场景
        }
        else
        {
            shrinkBtnClicked();
        }
    }
    public void setInstructElements()
    {
    }

    public void calculateBtnClicked()
    {
        bool isCorrect = true;
        // A parse failure only raises a warning: the failed field stays at 0 and the calculation
        // still runs.
        Algorithm.BasicClass calSheet = calculate(out isCorrect);
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }
        calSheet.calculation(); //执行计算
        string[] resultStrArray = calSheet.simpleResultOutput();
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < resultStrArray.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n");
            }
            sb.Append(resultStrArray[i]);
        }
        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1f);
    }

    private Algorithm.BasicClass calculate(out bool isCorrect)
    {
        isCorrect = true;
        // Reads only rows 1, 4, 7, 8 and 11 to 16; rows 13, 14 and 16 are read only when their
        // option text is "自定义".
        Algorithm.BeamBendingDesign designMethod = new Algorithm.BeamBendingDesign();
        if (!double.TryParse(items[1].value, out designMethod.safetyFactor)) { isCorrect = false; }
        if (!double.TryParse(items[4].value, out designMethod.M)) { isCorrect = false; }
        if (!double.TryParse(items[7].value, out designMethod.b)) { isCorrect = false; }
        if (!double.TryParse(items[8].value, out designMethod.h)) { isCorrect = false; }
        // The preset material is assigned first, then custom values are parsed over it.
        // dropdown2Changed shows rows 13 and 14 at index 4, so that index must be the custom
        // option for the rows read here to be visible.
        designMethod.setConcreteParameter = MaterialClass.getConcreteType(items[11].selectedIndex);
        designMethod.setSteelBarParameter = MaterialClass.getBarType(items[12].selectedIndex);
        if (items[12].value == "自定义")
        {
            if (!double.TryParse(items[13].value, out designMethod.fy)) { isCorrect = false; }
            if (!double.TryParse(items[14].value, out designMethod.Es)) { isCorrect = false; }
        }
        // Same pattern for a, whose custom row 16 is shown by dropdown3Changed at index 5.
        designMethod.a = MaterialClass.getCInBeams(items[15].selectedIndex);
        if (items[15].value == "自定义")
        {
            if (!double.TryParse(items[16].value, out designMethod.a)) { isCorrect = false; }
        }
        return designMethod;
    }

    public void dropdown2Changed(int value)
    {
        // Any index other than 4 hides both custom rows, and calculate then ignores them.
        if (value == 4)
        {
            items[13].setActive(true);
            items[14].setActive(true);
        }
        else
        {
            items[13].setActive(false);
            items[14].setActive(false);
        }
    }

    public void dropdown3Changed(int value)
    {
        if (value == 5)
        {
            items[16].setActive(true);
        }
        else
        {
            items[16].setActive(false);
        }
    }

    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (GameItem item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功");
    }
     
    private void settingsInputEnded(string valueStr)
    {
        // Non-integer input is ignored without a message. A value from 0 to 10 inclusive is
        // stored; anything else is rejected and the field shows the stored value again.
        int value = 0;
        if (int.TryParse(valueStr, out value))
        {
            if (value >= 0 && value <= 10)
            {
                SettingParas.Decimal = value;
                new AlertContainer("参数设置成功");
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    public void saveFile(string fileName) //保存功能
    {
        //使用.NET FrameWork2.0的XmlDocument类

        //添加根版本信息

        XmlDocument xmlDoc = new XmlDocument();
        // Each save gets a new file named from the current file time; fileName is kept only as the
        // root attribute.
        string date = System.DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + date + SettingParas.versionName + ".xml";

        XmlElement root = xmlDoc.CreateElement("SaveFile");
        root.SetAttribute("FileName", fileName);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", this.m_typeStr);
        root.SetAttribute("SpriteStr", this.m_spriteStr);
        root.SetAttribute("Date", date);
        xmlDoc.AppendChild(root);

        //<item>
        //  <vale="" />
        //  <selectedIndex="" />
        //</item>

        foreach (GameItem item in items)
        {
            // One Item per row, in row order, as loadFile expects when it maps nodes back by
            // index.
            XmlElement ele = xmlDoc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(ele));
        }
        xmlDoc.Save(path);

    }

    public void loadFile(string fileName) //加载保存
    {
        // With no file, both custom rows start hidden and the presets apply.
        if (fileName == string.Empty)
        {
            dropdown2Changed(0);
            dropdown3Changed(0);
            return;
        }
        XmlDocument xmlDoc = new XmlDocument();
        // fileName is appended without a separator, so it must start with one.
        string path = Application.persistentDataPath + fileName;
        xmlDoc.Load(path);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;
        int count = nodeList.Count;
        // Node i restores row i, so the file must hold no more Item nodes than there are rows.
        for (int i = 0; i < count; i++)
        {
            items[i].loadXmlNode(nodeList[i]);
        }
        dropdown2Changed(items[12].selectedIndex);
        dropdown3Changed(items[15].selectedIndex);
        new AlertContainer("文件已加载成功");
    }

    public void extendBtnClicked()
    {
        // Enters the enlarged view, hides the input list and the calculate button, then fills both
        // labels from one calculation.
        mode = SceneMode.BigResultOutput;
        extendBtnImage.sprite = sprites[1];
        scrollRect.SetActive(false);
        calculateBtn.SetActive(false);
        bigResultLb.gameObject.SetActive(true);

        bool isCorrect = true;
        Algorithm.BasicClass calSheet = calculate(out isCorrect);
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }
        calSheet.calculation(); //执行计算

        // The summary joins lines with single newlines and types in over one second into the small
        // label.
        string[] resultStrArray = calSheet.simpleResultOutput();
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < resultStrArray.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n");
            }
            sb.Append(resultStrArray[i]);
        }
        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1f);

        // The full report separates sections with blank lines and types in over two seconds.
        resultStrArray = calSheet.resultOutput();
        sb = new StringBuilder(100);
        for (int i = 0; i < resultStrArray.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n\n");
            }
            sb.Append(resultStrArray[i]);
        }
        bigResultLb.text = string.Empty;
        bigResultLb.DOText(sb.ToString(), 2f);
        // Swapping keeps one handler on the button, so the next click shrinks the view.
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(shrinkBtnClicked);
    }

    public void shrinkBtnClicked()
    {
        // Restores the input view and hands the button back to extendBtnClicked; the labels keep
        // their text.
        mode = SceneMode.InputData;
        extendBtnImage.sprite = sprites[0];
        scrollRect.SetActive(true);
        calculateBtn.SetActive(true);
        bigResultLb.gameObject.SetActive(false);
        extendBtn.onClick.RemoveListener(shrinkBtnClicked);
        extendBtn.onClick.AddListener(extendBtnClicked);
    }
}
