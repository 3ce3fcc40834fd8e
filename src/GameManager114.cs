/*
 * Runs a calculator screen whose input rows, built from the scene's XML layout, are parsed into an
 * Algorithm.BeamShearTwist sheet, calculated, and shown as a short summary or, in an enlarged
 * view, as a full report. Start locates the UI, builds the rows, restores a saved file or the
 * default visibility, and only then attaches listeners, so during loading the dropdown handlers
 * that show or hide dependent rows are called directly. Both display paths share calculate(),
 * which reads rows by fixed index, so the XML row order is a contract for every method here. The
 * extend button toggles between its two handlers, and mode tells the return button which view is
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Text;
using System.Xml;
using InterfaceClass;
using Math = System.Math;

public class GameManager114 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl  //定义类继承GameManager接口
{
    /// <summary>
    /// Rows are addressed by position throughout; index i must match the i-th row in the layout XML
    /// and the i-th Item node of a save file.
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
    /// <summary>
    /// Index 0 is the extend icon shown in input mode; index 1 is the shrink icon shown in the
    /// enlarged result view.
    /// </summary>
    private Sprite[] sprites;   //拓展按钮图片数组
    private GameObject scrollRect;  //卷动对象
    private GameObject calculateBtn;    //计算按钮对象
    private Text resultLb;  //常规计算结果文本
    private Text bigResultLb;   //放大计算结果文本
    /// <summary>
    /// Written into the save file's root attribute; nothing in this class assigns it.
    /// </summary>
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
        Umeng.Analytics.Event("弯剪扭梁承载力");
        currentName = "114";   //获取当前场景名称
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

        //输入界面构造活动
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // The rows are built just above, and loadFile writes into them and calls the visibility
        // handlers before any listener is attached.
        loadFile(SettingParas.fileName); //加载文件
        // Attached after loading, so restored selections reach the handlers only through the
        // explicit calls at the end of loadFile.
        items[4].addListener((value) => { dropdown1Changed(value); });
        items[15].addListener((value) => { dropdown2Changed(value); });
        items[21].addListener((value) => { dropdown4Changed(value); });
        items[23].addListener((value) => { dropdown5Changed(value); });
        items[25].addListener((value) => { dropdown6Changed(value); });
        items[29].addListener((value) => { dropdown7Changed(value); });
        // Editing b or h refreshes the suggested bcor or hcor, and editing bcor or hcor checks it
        // against b or h.
        items[13].addListener((str) => { items14Ended(str); });
        items[14].addListener((str) => { items15Ended(str); });
        items[16].addListener((str) => { items17Ended(str); });
        items[17].addListener((str) => { items18Ended(str); });
        extendBtn.onClick.AddListener(extendBtnClicked);  //拓展按钮对象按下后响应切换事件
        //设置界面构造活动
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListener((value) => { settingsToggles1Changed(value); });
        // Decimal is an int, so it is turned into text for the input field.
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListener((str) => { settingsInputEnded(str); });
    }

    public void returnBtnClicked() //返回按钮，返回主菜单或缩小计算结果
    {
        // In input mode the button leaves the scene; in the enlarged view it only returns to the
        // input view, as the shrink handler would.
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
        // A parse failure does not stop the calculation: the user is warned, and the failed fields
        // stay at zero.
        Algorithm.BasicClass calSheet = calculate(out isCorrect);
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }
        calSheet.calculation(); //执行计算
        string[] resultStrArray = calSheet.simpleResultOutput();
        // Joins the summary lines with single newlines and no trailing newline; an empty array
        // gives an empty label.
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < resultStrArray.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n");
            }
            sb.Append(resultStrArray[i]);
        }
        // The label is cleared first so the DOText tween types the result in over one second from
        // an empty label.
        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1f);
    }

    /// <summary>
    /// Builds a fresh sheet on each call. isCorrect ends false if any attempted parse fails, and
    /// double.TryParse leaves that field at 0. Rows hidden by the dropdowns are not read, so stale
    /// text in them has no effect.
    /// </summary>
    private Algorithm.BasicClass calculate(out bool isCorrect)
    {
        isCorrect = true;
        Algorithm.BeamShearTwist cal = new Algorithm.BeamShearTwist();
        if (!double.TryParse(items[1].value, out cal.safetyFactor)) { isCorrect = false; }
        // This branch tests the option text while dropdown1Changed tests the index, so index 0
        // must be the option labelled "标准" for the visible rows and the rows read here to agree.
        // Row 7 is read in both branches.
        if (items[4].value == "标准")
        {
            if (!double.TryParse(items[5].value, out cal.n)) { isCorrect = false; }
            if (!double.TryParse(items[6].value, out cal.dv)) { isCorrect = false; }
            if (!double.TryParse(items[7].value, out cal.s)) { isCorrect = false; }
        }
        else
        {
            cal.n = 0; //非标准输入情况，n=0
            if (!double.TryParse(items[7].value, out cal.s)) { isCorrect = false; }
            if (!double.TryParse(items[8].value, out cal.Asv1)) { isCorrect = false; }
            if (!double.TryParse(items[9].value, out cal.Asv)) { isCorrect = false; }
            if (!double.TryParse(items[10].value, out cal.Ast1)) { isCorrect = false; }
            if (!double.TryParse(items[11].value, out cal.Ast)) { isCorrect = false; }
        }
        if (!double.TryParse(items[12].value, out cal.AstL)) { isCorrect = false; }
        if (!double.TryParse(items[13].value, out cal.b)) { isCorrect = false; }
        if (!double.TryParse(items[14].value, out cal.h)) { isCorrect = false; }
        // Index 0 derives the core sizes as 50 less than the section, so b = 300 and h = 600 give
        // bcor = 250 and hcor = 550; rows 16 and 17 are ignored.
        if (items[15].selectedIndex == 0)//标准化选项
        {
            cal.bcor = cal.b - 50;
            cal.hcor = cal.h - 50;
        }
        else//非标准化选项
        {
            if (!double.TryParse(items[16].value, out cal.bcor)) { isCorrect = false; }
            if (!double.TryParse(items[17].value, out cal.hcor)) { isCorrect = false; }
        }
        cal.setConcreteParameter = MaterialClass.getConcreteType(items[20].selectedIndex);
        cal.setStirrupParameter = MaterialClass.getBarType(items[21].selectedIndex);
        // Parsed after the preset is assigned, so the typed value is the last write to fyv.
        // dropdown4Changed shows row 22 at index 4, so that index must carry the "自定义" text.
        if (items[21].value == "自定义")
        {
            if (!double.TryParse(items[22].value, out cal.fyv)) { isCorrect = false; }
        }

        cal.setLongitudinalBarParameter = MaterialClass.getBarType(items[23].selectedIndex);
        if (items[23].value == "自定义")
        {
            if (!double.TryParse(items[24].value, out cal.fy)) { isCorrect = false; }
        }

        // Same pattern for a: the preset comes first, then the custom row, which dropdown6Changed
        // shows at index 5.
        cal.a = MaterialClass.getCInBeams(items[25].selectedIndex);
        if (items[25].value == "自定义")
        {
            if (!double.TryParse(items[26].value, out cal.a)) { isCorrect = false; }
        }
        // The index is cast straight to the enum, so the dropdown order must match LoadType's
        // values. Index 0 also needs av from row 30, which dropdown7Changed shows at that index.
        cal.loadJudge = (Algorithm.BeamShearTwist.LoadType)items[29].selectedIndex;
        if (items[29].selectedIndex == 0)//非标准化选项
        {
            if (!double.TryParse(items[30].value, out cal.av)) { isCorrect = false; }
        }
        return cal;
    }

    public void dropdown1Changed(int value)
    {
        // Index 0 shows rows 5 and 6 and hides rows 8 to 11; index 1 does the reverse. Row 7 is
        // shared and left as it is, and any other index changes nothing.
        switch (value)
        {
            case 0:
                items[5].setActive(true);
                items[6].setActive(true);
                items[8].setActive(false);
                items[9].setActive(false);
                items[10].setActive(false);
                items[11].setActive(false);
                break;
            case 1:
                items[5].setActive(false);
                items[6].setActive(false);
                items[8].setActive(true);
                items[9].setActive(true);
                items[10].setActive(true);
                items[11].setActive(true);
                break;
        }
    }

    public void dropdown2Changed(int value)
    {
        // Only index 1 exposes the custom core rows; otherwise calculate derives them from b and
        // h.
        if (value == 1)
        {
            items[16].setActive(true);
            items[17].setActive(true);
        }
        else
        {
            items[16].setActive(false);
            items[17].setActive(false);
        }
    }

    public void dropdown4Changed(int value)
    {
        if (value == 4)
        {
            items[22].setActive(true);
        }
        else
        {
            items[22].setActive(false);
        }
    }

    public void dropdown5Changed(int value)
    {
        if (value == 4)
        {
            items[24].setActive(true);
        }
        else
        {
            items[24].setActive(false);
        }
    }

    public void dropdown6Changed(int value)
    {
        if (value == 5)
        {
            items[26].setActive(true);
        }
        else
        {
            items[26].setActive(false);
        }
    }

    public void dropdown7Changed(int value)
    {
        if (value == 0)
        {
            items[30].setActive(true);
        }
        else
        {
            items[30].setActive(false);
        }
    }

    /// <summary>
    /// Refreshes row 16 only while the standard core option is selected; for example, b = 400
    /// writes 350.
    /// </summary>
    private void items14Ended(string valueStr)
    {
        double value = 500;
        double.TryParse(valueStr, out value);
        if (items[15].selectedIndex == 0)
        {
            items[16].value = string.Empty + (value - 50);
        }
    }

    private void items15Ended(string valueStr)
    {
        double value = 250;
        double.TryParse(valueStr, out value);
        if (items[15].selectedIndex == 0)
        {
            items[17].value = string.Empty + (value - 50);
        }
    }

    /// <summary>
    /// Warns when bcor exceeds b but keeps the entry; equal values pass. Unparsable text in either
    /// row compares as 0.
    /// </summary>
    private void items17Ended(string valueStr)
    {
        double width = 0;
        double.TryParse(items[13].value, out width);
        double value = 0;
        double.TryParse(valueStr, out value);
        if (value > width)
        {
            new AlertContainer("输入有误\nbcor应比截面宽度b小", true);
        }
    }

    private void items18Ended(string valueStr)
    {
        double height = 0;
        double.TryParse(items[14].value, out height);
        double value = 0;
        double.TryParse(valueStr, out value);
        if (value > height)
        {
            new AlertContainer("输入有误\nhcor应比截面高度h小", true);
        }
    }

    /// <summary>
    /// Stores the unit-label toggle in the shared settings and applies it to every row at once.
    /// </summary>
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
        // Text that is not an integer is ignored without a message. An integer outside 0 to 10 is
        // rejected and the field is reset, so typing 12 brings back the stored Decimal.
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
        // The file time makes each save a new file; the fileName argument is kept only as an
        // attribute, not in the path.
        string date = System.DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + date+ SettingParas.versionName + ".xml";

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
            // Writes one Item element per row, in row order, which loadFile relies on to map nodes
            // back by index.
            XmlElement ele = xmlDoc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(ele));
        }
        xmlDoc.Save(path);
    }

    public void loadFile(string fileName) 
    {
        // With no file to load, sets the default visibility: standard rows, derived core sizes and
        // preset materials. Row 30 is hidden because index 1 is passed for the load-type dropdown.
        if (fileName == string.Empty)
        {
            dropdown1Changed(0);
            dropdown2Changed(0);
            dropdown4Changed(0);
            dropdown5Changed(0);
            dropdown6Changed(0);
            dropdown7Changed(1);
            return;
        }
            XmlDocument xmlDoc = new XmlDocument();
        // fileName is appended directly, so it must carry its own leading separator.
        string path = Application.persistentDataPath + fileName;
        xmlDoc.Load(path);
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;
        int count = nodeList.Count;
        // Node i goes to row i. The loop length comes from the file, so the file must hold no more
        // Item nodes than there are rows.
        for (int i = 0; i < count; i++)
        {
            items[i].loadXmlNode(nodeList[i]);
        }
        // Start calls this before any listener is attached, so visibility is synced here from the
        // restored selections.
        dropdown1Changed(items[4].selectedIndex);
        dropdown2Changed(items[15].selectedIndex);
        dropdown4Changed(items[21].selectedIndex);
        dropdown5Changed(items[23].selectedIndex);
        dropdown6Changed(items[25].selectedIndex);
        dropdown7Changed(items[29].selectedIndex);
        new AlertContainer("文件已加载成功");
    }


    public void extendBtnClicked()
    {
        // Switches to the enlarged view before calculating, hiding the input list and the
        // calculate button.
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
        // Swapping keeps one handler on the button at a time, so the next click shrinks the view.
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(shrinkBtnClicked);
    }

    public void shrinkBtnClicked()
    {
        // Restores the input view and hands the button back to extendBtnClicked; both result
        // labels keep their text.
        mode = SceneMode.InputData;
        extendBtnImage.sprite = sprites[0];
        scrollRect.SetActive(true);
        calculateBtn.SetActive(true);
        bigResultLb.gameObject.SetActive(false);
        extendBtn.onClick.RemoveListener(shrinkBtnClicked);
        extendBtn.onClick.AddListener(extendBtnClicked);
    }
}
