/*
 * Drives the rectangular beam section scene. Start builds the input items and the settings popup
 * from "Xmls/111", then loads a saved file or applies default visibility, and hooks dropdown
 * handlers that show or hide dependent inputs. calculate reads the items by fixed index into a
 * singly or doubly reinforced beam object, chosen by items[4]. calculateBtnClicked shows the short
 * result; extendBtnClicked also shows the detailed result and switches to BigResultOutput mode
 * until shrinkBtnClicked restores input mode. saveFile and loadFile store item state as XML under
 * persistentDataPath, matched to items by position.
 */
using System;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Algorithm;
using DG.Tweening;

using InterfaceClass;

using Umeng;

/// <summary>
/// 一个场景中控制数据的类, 配置针对此场景的公共方法, 需实现以下接口:
/// <para>InterfaceClass.ICalculateCtrl 计算用方法接口</para>
/// <para>InterfaceClass.ISaveCtrl      文件保存用方法接口</para>
/// <para>InterfaceClass.ISetCtrl       设置场景时需要的方法接口</para>
/// <para>InterfaceClass.IHelpCtrl      完成帮助方法接口(帮助文件id)</para>
/// <para>InterfaceClass.IExtendCtrl    各场景可拓展按钮接口(扩展按钮)</para>
/// </summary>
public class GameManager111 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl,
    ICalculateCtrl, IExtendCtrl
{
    #region 声明
    /// <summary>
    /// Every method addresses these by position (1, 4–8 and 11–20), so the item order in the XML
    /// layout must stay fixed.
    /// </summary>
    private GameItem[] items;
    /// <summary>
    /// [0] is the show-units toggle and [1] is the decimal-places input.
    /// </summary>
    private PopContainerItem[] popItems;

    //本场景的Scene Name
    private string currentName;

    /// <summary>
    /// Decides what returnBtnClicked does: leave the scene in InputData mode, otherwise collapse
    /// the big result.
    /// </summary>
    private SceneMode m_mode;
    public SceneMode mode
    {
        get { return m_mode; }
        set { m_mode = value; }
    }

    /// <summary>
    /// A single button whose listener is swapped between extendBtnClicked and shrinkBtnClicked.
    /// </summary>
    private Button extendBtn;
    private Image extendBtnImage;
    /// <summary>
    /// [0] is shown in input mode and [1] while the big result is open.
    /// </summary>
    private Sprite[] sprites;

    private GameObject scrollRect;
    private GameObject calculateBtn;
    private Text resultLb;
    private Text bigResultLb;

    /// <summary>
    /// Written as the TypeStr attribute by saveFile; nothing in this class assigns it.
    /// </summary>
    private string m_typeStr;
    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }

    /// <summary>
    /// Written as the SpriteStr attribute by saveFile; nothing in this class assigns it.
    /// </summary>
    private string m_spriteStr;
    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }
    #endregion

    private void Start()
    {
        Analytics.Event("梁的正截面承载力");

        // Used for the layout XML path, the save file name and the Type attribute.
        currentName = "111";

        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;

        scrollRect = mainContainer.Find("ScrollRect").gameObject;
        calculateBtn = mainContainer.Find("CalculateBtn").gameObject;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();
        // The path text must match the scene hierarchy name exactly as written.
        bigResultLb = mainContainer.Find("BigRersultLb").GetComponent<Text>();

        sprites = new Sprite[2];
        sprites[0] = StaticFunctions.getSpriteInResources("Pics/UIPics/ExtendBtnImage");
        sprites[1] = StaticFunctions.getSpriteInResources("Pics/UIPics/ShrinkBtnImage");
        extendBtn = mainContainer.Find("BottomContainer/Button").GetComponent<Button>();
        extendBtnImage = mainContainer.Find("BottomContainer/Button/Image").GetComponent<Image>();

        //获取场景Item组件
        //在此处装填数据时, 每次只会处理第 i 块, 一一对应
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);

        // Must run after items exist, because loadFile indexes them. An empty name only applies
        // the default visibility.
        loadFile(SettingParas.fileName);

        //[dropdown1]changed
        items[4].addListener(dropdown1Changed);
        // Dropdowns sit at items 4, 12, 15 and 18. Each handler only toggles the inputs that
        // depend on it.
        items[12].addListener(dropdown3Changed);
        items[15].addListener(dropdown4Changed);
        items[18].addListener(dropdown5Changed);

        extendBtn.onClick.AddListener(extendBtnClicked);

        //设置场景的Setting容器
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        //[Toggle]Changed
        popItems[0].setElement(SettingParas.isShowUnit);
        // The toggle is first set to the stored setting so the popup opens in the current state.
        popItems[0].addListener(settingsToggles1Changed);
        //[InputField]
        popItems[1].setElement(InterfaceClass.SettingParas.Decimal + string.Empty);
        // The input shows the current decimal setting, and settingsInputEnded validates edits.
        popItems[1].addListener(settingsInputEnded);
    }
    #region 删除继承
    #region IReturnCtrl
    /// <summary>
    /// Also called by the Escape handling in GameManagerHelper through IReturnCtrl.
    /// </summary>
    public void returnBtnClicked()
    {
        if (mode == SceneMode.InputData)
        {
            SceneManager.LoadScene("MainScene");
        }
        else
        {
            shrinkBtnClicked();
        }
    }
    #endregion
    #region IHelpCtrl
    public void setInstructElements()
    {
    }
    #endregion
    #region ICalculateCtrl
    /// <summary>
    /// 计算按键点击调用的方法
    /// </summary>
    public void calculateBtnClicked()
    {
        //是否输入值为正确值的bool
        bool isCorrect = true;
        // Relies on items[4] selecting 0 or 1, the only cases for which calculate builds an
        // object.
        BasicClass rectangleBending = calculate(out isCorrect);

        //弹出数据修改警告
        if (!isCorrect)
        {
            // A field that fails to parse keeps the 0 that TryParse assigns, and that 0 is what
            // the calculation uses.
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }

        //后台计算
        rectangleBending.calculation();

        //界面输出结果

        //简易结果
        string[] strs = rectangleBending.simpleResultOutput();

        // Lines are joined with single newlines, so {"A", "B"} becomes "A\nB".
        StringBuilder sb = new StringBuilder(100);

        for (int i = 0; i < strs.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n");
            }
            sb.Append(strs[i]);
        }

        resultLb.text = string.Empty;
        // The label is cleared first so DOTween types the text in from empty over 1 second, with
        // rich text enabled.
        resultLb.DOText(sb.ToString(), 1, true);
    }

    /// <summary>
    /// 进行计算, 并返回运算类型为BasicClass的对象
    /// <para>计算前获取输入数据, </para>
    /// <para>只有当输入值为数值的时候才进行赋值</para>
    /// </summary>
    private BasicClass calculate(out bool isCorrect)
    {
        // TryParse writes straight into the beam object's fields, so any invalid entry leaves the
        // matching field at 0.
        isCorrect = true;

        switch (items[4].selectedIndex)
        {
            case 0: //单筋矩形截面梁
                {
                    SingleReinforcedBeamBending sRBB = new SingleReinforcedBeamBending();
                    if (!double.TryParse(items[1].value, out sRBB.safetyFactor))
                    {
                        isCorrect = false;
                    }
                    if (!double.TryParse(items[5].value, out sRBB.As))
                    {
                        isCorrect = false;
                    }
                    if (!double.TryParse(items[7].value, out sRBB.b))
                    {
                        isCorrect = false;
                    }
                    if (!double.TryParse(items[8].value, out sRBB.h))
                    {
                        isCorrect = false;
                    }

                    // Presets from the concrete (items[11]) and bar (items[12]) dropdowns are
                    // applied first. On "自定义", items 13 and 14 then overwrite fy and Es, so this
                    // order lets the custom values win.
                    sRBB.setConcreteParameter = MaterialClass.getConcreteType(items[11].selectedIndex);
                    sRBB.setSteelBarParameter = MaterialClass.getBarType(items[12].selectedIndex);
                    if (items[12].value == "自定义")
                    {
                        if (!double.TryParse(items[13].value, out sRBB.fy))
                        {
                            isCorrect = false;
                        }
                        if (!double.TryParse(items[14].value, out sRBB.Es))
                        {
                            isCorrect = false;
                        }
                    }
                    // Cover a is first taken from the items[18] preset and replaced by items[19]
                    // only when "自定义" is chosen.
                    sRBB.a = MaterialClass.getCInBeams(items[18].selectedIndex);
                    if (items[18].value == "自定义")
                    {
                        if (!double.TryParse(items[19].value, out sRBB.a))
                        {
                            isCorrect = false;
                        }
                    }

                    return sRBB;
                }
            case 1:  //双筋矩形截面梁
                {
                    // Same reading as the single case, plus a second area As2 (items[6]) and a
                    // second bar set (items[15] to items[17]).
                    DoubleReinforcedBeamBending dRBB = new DoubleReinforcedBeamBending();
                    if (!double.TryParse(items[1].value, out dRBB.safetyFactor))
                    {
                        isCorrect = false;
                    }
                    if (!double.TryParse(items[5].value, out dRBB.As1))
                    {
                        isCorrect = false;
                    }
                    if (!double.TryParse(items[6].value, out dRBB.As2))
                    {
                        isCorrect = false;
                    }
                    if (!double.TryParse(items[7].value, out dRBB.b))
                    {
                        isCorrect = false;
                    }
                    if (!double.TryParse(items[8].value, out dRBB.h))
                    {
                        isCorrect = false;
                    }

                    dRBB.setConcreteParameter = MaterialClass.getConcreteType(items[11].selectedIndex);

                    dRBB.setSteelBarParameter1 = MaterialClass.getBarType(items[12].selectedIndex);
                    if (items[12].value == "自定义")
                    {
                        if (!double.TryParse(items[13].value, out dRBB.fy1))
                        {
                            isCorrect = false;
                        }
                        if (!double.TryParse(items[14].value, out dRBB.Es1))
                        {
                            isCorrect = false;
                        }
                    }
                    dRBB.setSteelBarParameter2 = MaterialClass.getBarType(items[15].selectedIndex);
                    if (items[15].value == "自定义")
                    {
                        if (!double.TryParse(items[16].value, out dRBB.fy2))
                        {
                            isCorrect = false;
                        }
                        if (!double.TryParse(items[17].value, out _))
                        {
                            isCorrect = false;
                        }
                    }

                    // Both covers start from the same preset. On "自定义" they come from items 19 and
                    // 20 separately.
                    dRBB.a1 = dRBB.a2 = MaterialClass.getCInBeams(items[18].selectedIndex);
                    if (items[18].value == "自定义")
                    {
                        if (!double.TryParse(items[19].value, out dRBB.a1))
                        {
                            isCorrect = false;
                        }
                        if (!double.TryParse(items[20].value, out dRBB.a2))
                        {
                            isCorrect = false;
                        }
                    }

                    return dRBB;
                }
            // Any other section index yields no object.
            default:
                return null;
        }
    }
    #endregion
    #endregion

    #region dropdownChanged
    /// <summary>
    /// 矩形截面类型
    /// </summary>
    public void dropdown1Changed(int value)
    {
        // Index 0 hides the inputs used only by the double case: 6, 15–17 and 20. Index 1 shows 6
        // and 15, but shows 16–17 and 20 only when their dropdowns are on "自定义", so unused custom
        // fields stay hidden.
        switch (value)
        {
            case 0:  //单筋矩形截面梁
                {
                    //As附
                    items[6].setActive(false);
                    //[2]受压钢筋
                    items[15].setActive(false);
                    items[16].setActive(false);
                    items[17].setActive(false);
                    //a2附
                    items[20].setActive(false);
                    break;
                }
            case 1:  //双筋矩形截面梁
                {
                    //As附
                    items[6].setActive(true);
                    //[2]受压钢筋
                    items[15].setActive(true);
                    if (items[15].value == "自定义")
                    {
                        items[16].setActive(true);
                        items[17].setActive(true);
                    }
                    //a2附
                    if (items[18].value == "自定义")
                    {
                        items[20].setActive(true);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Index 4 reveals items 13 and 14. calculate tests the label "自定义" instead, so the two agree
    /// only while that label sits at index 4.
    /// </summary>
    public void dropdown3Changed(int value)
    {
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

    /// <summary>
    /// Same rule for the second bar dropdown, with index 4 revealing items 16 and 17.
    /// </summary>
    public void dropdown4Changed(int value)
    {
        if (value == 4)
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

    /// <summary>
    /// Index 5 reveals items 19, and reveals 20 only in the double case. Any other index hides
    /// both.
    /// </summary>
    public void dropdown5Changed(int value)
    {
        if (value == 5)
        {
            items[19].setActive(true);
            if (items[4].selectedIndex == 1)  //双筋矩形截面梁
            {
                items[20].setActive(true);
            }
        }
        else
        {
            items[19].setActive(false);
            items[20].setActive(false);
        }
    }
    #endregion

    #region Setting的方法
    /// <summary>
    /// 显示单位按钮点击事件
    /// </summary>
    private void settingsToggles1Changed(bool value)
    {
        // Stores the choice globally and applies it to every item's unit label.
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }

        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 接收参数的方法
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
        // Non-integer input is ignored without a message. Integers from 0 to 10 are stored.
        // Anything else, such as "12", raises an alert and resets the field to the stored value.
        int value = 0;
        if (int.TryParse(valueStr, out value))
        {
            if (value >= 0 && value <= 10)
            {
                InterfaceClass.SettingParas.Decimal = value;

                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + InterfaceClass.SettingParas.Decimal);
            }
        }
    }
    #endregion

    #region ISaveCtrl
    /// <summary>
    /// 按固定格式保存xml文件
    /// </summary>
    /// <param name="fileName">保存文件名</param>
    public void saveFile(string fileName)
    {
        //创建新的xml文档
        XmlDocument xDoc = new XmlDocument();

        //以当前时间为文件名附加值
        string dateTimeStr = DateTime.Now.ToFileTime().ToString();
        // ToFileTime ticks make each save name distinct, giving
        // persistentDataPath//111.<ticks><versionName>.xml. The same ticks string becomes the Date
        // attribute.
        string path = Application.persistentDataPath + "//" + currentName + "." + dateTimeStr + InterfaceClass.SettingParas.versionName + ".xml";

        //保存文件
        XmlElement root = xDoc.CreateElement("SaveFile");
        root.SetAttribute("FileName", fileName);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", dateTimeStr);

        xDoc.AppendChild(root);

        // One Item element per GameItem, in items order, which is the order loadFile reads back.
        foreach (GameItem item in items)
        {
            XmlElement temp = xDoc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(temp));
        }

        xDoc.Save(path);
    }

    /// <summary>
    /// 按固定格式读取xml文件
    /// </summary>
    /// <param name="fileName">保存文件名</param>
    public void loadFile(string fileName)
    {
        // With no file, each handler runs with index 0, which is the single case with all custom
        // fields hidden.
        if (fileName == string.Empty)
        {
            //当为空的时候手动初始化
            dropdown1Changed(0);
            dropdown3Changed(0);
            dropdown4Changed(0);
            dropdown5Changed(0);
            return;
        }

        XmlDocument xDoc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while loading.
        xDoc.XmlResolver = null;
        // fileName is appended without a separator, so it must start with one.
        string path = Application.persistentDataPath + fileName;
        xDoc.Load(path);

        XmlNodeList nodeLst = xDoc.SelectSingleNode("SaveFile").ChildNodes;
        var nodeLstCount = nodeLst.Count;

        // The i-th child node goes to items[i], so a file with more nodes than items throws.
        for (int i = 0; i < nodeLstCount; i++)
        {
            items[i].loadXmlNode(nodeLst[i]);
        }

        //装填完成后, 重新初始化
        dropdown1Changed(items[4].selectedIndex);
        dropdown3Changed(items[12].selectedIndex);
        dropdown4Changed(items[15].selectedIndex);
        dropdown5Changed(items[18].selectedIndex);

        new AlertContainer("文件已加载成功", false);
    }
    #endregion

    #region IExtendCtrl
    /// <summary>
    /// 输出详细计算过程
    /// </summary>
    public void extendBtnClicked()
    {
        //修改位置
        mode = SceneMode.BigResultOutput;

        extendBtnImage.sprite = sprites[1];

        scrollRect.SetActive(false);
        calculateBtn.SetActive(false);

        bigResultLb.gameObject.SetActive(true);

        //是否输入值为正确值的bool
        bool isCorrect = true;
        BasicClass rectangleBending = calculate(out isCorrect);
        //弹出数据修改警告
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }

        //后台计算
        rectangleBending.calculation();

        //界面输出结果

        //简易结果
        string[] strs = rectangleBending.simpleResultOutput();

        StringBuilder sb = new StringBuilder(100);

        for (int i = 0; i < strs.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n");
            }
            sb.Append(strs[i]);
        }

        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1, true);

        //详细结果
        strs = rectangleBending.resultOutput();

        sb = new StringBuilder(100);

        for (int i = 0; i < strs.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n\n");
            }
            sb.Append(strs[i]);
        }

        bigResultLb.text = string.Empty;
        // The detailed steps are separated by blank lines and typed in over 2 seconds.
        bigResultLb.DOText(sb.ToString(), 2, true);

        // The button now collapses the view on its next click.
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(shrinkBtnClicked);
    }

    /// <summary>
    /// 输出简洁计算过程
    /// </summary>
    public void shrinkBtnClicked()
    {
        //修改位置
        mode = SceneMode.InputData;

        extendBtnImage.sprite = sprites[0];

        scrollRect.SetActive(true);
        calculateBtn.SetActive(true);

        bigResultLb.gameObject.SetActive(false);

        // Both listeners are removed before extendBtnClicked is added, so it is registered exactly
        // once however this method is reached.
        extendBtn.onClick.RemoveListener(shrinkBtnClicked);
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(extendBtnClicked);
    }
    #endregion
}
