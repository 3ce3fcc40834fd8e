/*
 * Runs one input-and-result screen that fills a BeamDesign from on-screen rows and shows its
 * output. Start finds the UI objects, builds the rows from the "Xmls/124" layout, restores any
 * saved inputs through loadFile, and then attaches handlers. Dropdown handlers show or hide the
 * rows that depend on a selection, and input-end handlers derive values or warn about entries.
 * Calculating parses the rows into the design object and types its short result into the bottom
 * label. The extend button also fills a large label and swaps itself to the shrink handler, and
 * mode records which view is open so the return button knows what to do.
 */
using System;
using System.Text;
using System.Xml;
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager124 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl
{
    /// <summary>
    /// Rows built from the layout XML; every handler reaches them by fixed index, and saved files
    /// map onto them by position, so the layout's row order must match these indices.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private string currentName;
    private SceneMode m_mode;
    private Button extendBtn;
    private Image extendBtnImage;
    /// <summary>
    /// Index 0 is the button image for the input view and index 1 the image for the expanded result
    /// view.
    /// </summary>
    private Sprite[] sprites;
    private GameObject scrollRect;
    private GameObject calculateBtn;
    private Text resultLb;
    private Text bigResultLb;
    /// <summary>
    /// Set from outside through typeStr and used here only as the TypeStr attribute in saveFile;
    /// m_spriteStr is handled the same way.
    /// </summary>
    private string m_typeStr;
    private string m_spriteStr;

    public SceneMode mode
    {
        get => m_mode;
        set => m_mode = value;
    }
    public string typeStr
    {
        get => m_typeStr;
        set => m_typeStr = value;
    }

    public string spriteStr
    {
        get => m_spriteStr;
        set => m_spriteStr = value;
    }

    void Start()
    {
        Umeng.Analytics.Event("弯剪扭配筋");
        currentName = "124";
        var mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        scrollRect = mainContainer.Find("ScrollRect").gameObject;
        calculateBtn = mainContainer.Find("CalculateBtn").gameObject;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();
        bigResultLb = mainContainer.Find("BigRersultLb").GetComponent<Text>();
        sprites = new Sprite[2];
        sprites[0] = StaticFunctions.getSpriteInResources("Pics/UIPics/ExtendBtnImage");
        sprites[1] = StaticFunctions.getSpriteInResources("Pics/UIPics/ShrinkBtnImage");
        extendBtn = mainContainer.Find("BottomContainer/Button").GetComponent<Button>();
        extendBtnImage = mainContainer.Find("BottomContainer/Button/Image").GetComponent<Image>();
        // The rows must exist before loadFile, which writes into them and then runs the visibility
        // handlers itself so the shown rows match the loaded selections.
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Rows 4 to 6 are the ones calculate reads as M, V and T.
        items[4].setElementSpecialSize();
        items[5].setElementSpecialSize();
        items[6].setElementSpecialSize();
        loadFile(SettingParas.fileName);
        // Dropdowns only toggle dependent rows; the input-end listeners below derive values or
        // raise warnings and never block the entry.
        items[7].addListener(dropdown1Changed);
        items[14].addListener(dropdown2Changed);
        items[20].addListener(dropdown4Changed);
        items[22].addListener(dropdown5Changed);
        items[24].addListener(dropdown6Changed);

        items[12].addListener(items13Ended);
        items[13].addListener(items14Ended);
        items[15].addListener(items16Ended);
        items[16].addListener(items17Ended);
        items[28].addListener(items29Ended);
        extendBtn.onClick.AddListener(extendBtnClicked);

        //popContainer
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // popItems[0] is the unit-label toggle and popItems[1] the decimal-places field, both
        // seeded from the shared SettingParas values.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListener(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[1].addListener(settingsInputEnded);
    }

    public void returnBtnClicked()
    {
        // In the expanded result view, back collapses to the inputs instead of leaving the scene.
        if (mode == SceneMode.InputData)
        {
            SceneManager.LoadScene("MainScene");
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
        var isCorrect = true;
        // The calculation runs even when parsing failed; double.TryParse leaves 0 in a failed
        // field, and the alert only informs the user.
        var algorithm = calculate(out isCorrect);
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }

        algorithm.calculation();
        var result = algorithm.simpleResultOutput();
        var builder = new StringBuilder(100);
        // Short results are joined by single newlines, e.g. ["x", "y"] becomes "x\ny".
        for (var i = 0; i < result.Length; i++)
        {
            if (i != 0)
            {
                builder.Append("\n");
            }

            builder.Append(result[i]);
        }

        // The label is cleared first so DOText types the new text in from empty over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(builder.ToString(), 1.0f);
    }

    /// <summary>
    /// Copies rows into BeamDesign fields in index order. A parse failure only clears isCorrect and
    /// parsing continues, so every field still receives a value.
    /// </summary>
    BasicClass calculate(out bool isCorrect)
    {
        isCorrect = true;
        var designMethod = new BeamDesign();
        if (!double.TryParse(items[1].value, out designMethod.safetyFactor))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[4].value, out designMethod.M))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[5].value, out designMethod.V))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[6].value, out designMethod.T))
        {
            isCorrect = false;
        }

        // The load type is the raw dropdown index cast to the enum, so the option order must match
        // the enum; av is read only for index 0, the same case in which dropdown1Changed shows
        // items[8].
        designMethod.loadJudge = (BeamDesign.LoadType) items[7].selectedIndex;
        if (items[7].selectedIndex == 0)
        {
            if (!double.TryParse(items[8].value, out designMethod.av))
            {
                isCorrect = false;
            }
        }

        if (!double.TryParse(items[11].value, out designMethod.n2))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[12].value, out designMethod.b))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[13].value, out designMethod.h))
        {
            isCorrect = false;
        }

        // With index 0, bcor and hcor are derived rather than typed: b = 300 and h = 600 give bcor
        // = 250 and hcor = 550. Otherwise items 15 and 16 are read, which dropdown2Changed shows
        // only at index 1.
        if (items[14].selectedIndex == 0)
        {
            designMethod.bcor = designMethod.b - 50;
            designMethod.hcor = designMethod.h - 50;
        }
        else
        {
            if (!double.TryParse(items[15].value, out designMethod.bcor))
            {
                isCorrect = false;
            }

            if (!double.TryParse(items[16].value, out designMethod.hcor))
            {
                isCorrect = false;
            }
        }

        // The preset is applied first; when the option text is "自定义", the typed value then
        // overwrites fyv, and fy and a below follow the same pattern.
        designMethod.setConcreteParameter = MaterialClass.getConcreteType(items[19].selectedIndex);
        designMethod.setStirrupParameter = MaterialClass.getBarType(items[20].selectedIndex);
        if (items[20].value == "自定义")
        {
            if (!double.TryParse(items[21].value, out designMethod.fyv))
            {
                isCorrect = false;
            }
        }

        designMethod.setSteelBarParameter = MaterialClass.getBarType(items[22].selectedIndex);
        if (items[22].value == "自定义")
        {
            if (!double.TryParse(items[23].value, out designMethod.fy))
            {
                isCorrect = false;
            }
        }

        // a starts from the preset table for the chosen index and is replaced by items[25] only
        // for the custom option.
        designMethod.a = MaterialClass.getCInBeams(items[24].selectedIndex);
        if (items[24].value == "自定义")
        {
            if (!double.TryParse(items[25].value, out designMethod.a))
            {
                isCorrect = false;
            }
        }

        if (!double.TryParse(items[28].value, out designMethod.xi))
        {
            isCorrect = false;
        }

        return designMethod;
    }

    /// <summary>
    /// Shows the av row only for load type 0, the only case in which calculate reads it.
    /// </summary>
    public void dropdown1Changed(int value)
    {
        if (value == 0)
        {
            items[8].setActive(true);
        }
        else
        {
            items[8].setActive(false);
        }
    }

    public void dropdown2Changed(int value)
    {
        if (value == 1)
        {
            items[15].setActive(true);
            items[16].setActive(true);
        }
        else
        {
            items[15].setActive(false);
            items[16].setActive(false);
        }
    }

    /// <summary>
    /// Visibility keys on index 4 while calculate keys on the option text, so both checks must keep
    /// pointing at the same dropdown entry.
    /// </summary>
    public void dropdown4Changed(int value)
    {
        if (value == 4)
        {
            items[21].setActive(true);
        }
        else
        {
            items[21].setActive(false);
        }
    }

    public void dropdown5Changed(int value)
    {
        if (value == 4)
        {
            items[23].setActive(true);
        }
        else
        {
            items[23].setActive(false);
        }
    }

    /// <summary>
    /// For this dropdown the extra row belongs to index 5, not 4.
    /// </summary>
    public void dropdown6Changed(int value)
    {
        if (value == 5)
        {
            items[25].setActive(true);
        }
        else
        {
            items[25].setActive(false);
        }
    }

    /// <summary>
    /// When derivation is on (index 0), the hidden bcor row is kept at b - 50, e.g. b = 300 writes
    /// "250", so switching to manual entry starts from the derived value.
    /// </summary>
    void items13Ended(string valueStr)
    {
        var bvalue = 500.0;
        double.TryParse(valueStr, out bvalue);
        if (items[14].selectedIndex == 0)
        {
            items[15].value = string.Empty + (bvalue - 50);
        }
    }

    void items14Ended(string valueStr)
    {
        var hvalue = 250.0;
        double.TryParse(valueStr, out hvalue);
        if (items[14].selectedIndex == 0)
        {
            items[16].value = string.Empty + (hvalue - 50);
        }
    }

    /// <summary>
    /// Only warns when bcor exceeds the current b; the entered value is kept and used by calculate
    /// as typed.
    /// </summary>
    void items16Ended(string valueStr)
    {
        var bvalue = 0.0;
        double.TryParse(items[12].value, out bvalue);
        var value = 0.0;
        double.TryParse(valueStr, out value);
        if (value > bvalue)
        {
            new AlertContainer("输入有误\nbcor应比截面宽度b小", true);
        }
    }

    void items17Ended(string valueStr)
    {
        var hvalue = 0.0;
        double.TryParse(items[13].value, out hvalue);
        var value = 0.0;
        double.TryParse(valueStr, out value);
        if (value > hvalue)
        {
            new AlertContainer("输入有误\nhcor应比截面高度h小", true);
        }
    }

    /// <summary>
    /// Warns outside 1.0 to 1.3, e.g. 1.5 warns; text that does not parse becomes 0 and also warns.
    /// </summary>
    void items29Ended(string valueStr)
    {
        var value = 0.0;
        double.TryParse(valueStr, out value);
        if (value < 1.0 || value > 1.3)
        {
            new AlertContainer("输入有误\nξ的大小一般在1~1.3之间", true);
        }
    }

    /// <summary>
    /// Stores the choice globally and applies it to every row's unit label at once.
    /// </summary>
    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }

        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Accepts 0 to 10; an out-of-range number restores the previous value in the field, and
    /// non-integer text is ignored without a message.
    /// </summary>
    void settingsInputEnded(string valueStr)
    {
        var value = 0;
        if (int.TryParse(valueStr, out value))
        {
            if (value >= 0 && value <= 10)
            {
                SettingParas.Decimal = value;
                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    /// <summary>
    /// The stored path comes from the screen number, a file-time stamp and the version name; the
    /// user's fileName is kept only as an attribute.
    /// </summary>
    public void saveFile(string fileName)
    {
        var doc = new XmlDocument();
        var date = DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + date + SettingParas.versionName + ".xml";
        var element = doc.CreateElement("SaveFile");
        element.SetAttribute("FileName", fileName);
        element.SetAttribute("Type", currentName);
        element.SetAttribute("TypeStr", m_typeStr);
        element.SetAttribute("SpriteStr", m_spriteStr);
        element.SetAttribute("Date", date);
        doc.AppendChild(element);
        // Each row writes itself into its own Item element in array order, which loadFile relies
        // on to map nodes back by position.
        foreach (var item in items)
        {
            var itemElement = doc.CreateElement("Item");
            element.AppendChild(item.saveXmlElement(itemElement));
        }

        doc.Save(path);
    }

    public void loadFile(string fileName)
    {
        // An empty name means a fresh sheet: the handlers run with default indices to set the
        // initial visibility, and av is hidden because 1 is passed.
        if (fileName == string.Empty)
        {
            dropdown1Changed(1);
            dropdown2Changed(0);
            dropdown4Changed(0);
            dropdown5Changed(0);
            dropdown6Changed(0);
            return;
        }

        var doc = new XmlDocument();
        var path = Application.persistentDataPath + fileName;
        doc.Load(path);
        var nodes = doc.SelectSingleNode("SaveFile").ChildNodes;
        var length = nodes.Count;
        // Saved Item nodes are applied to items[i] by position, not matched by name.
        for (var i = 0; i < length; ++i)
        {
            items[i].loadXmlNode(nodes[i]);
        }

        // After loading, visibility is re-synced with the restored dropdown selections.
        dropdown1Changed(items[7].selectedIndex);
        dropdown2Changed(items[14].selectedIndex);
        dropdown4Changed(items[20].selectedIndex);
        dropdown5Changed(items[22].selectedIndex);
        dropdown6Changed(items[24].selectedIndex);
        new AlertContainer("文件已加载成功", false);
    }

    public void extendBtnClicked()
    {
        // Switches to the expanded view, hides the inputs and calculate button, then recomputes so
        // both labels show current results.
        mode = SceneMode.BigResultOutput;
        extendBtnImage.sprite = sprites[1];
        scrollRect.SetActive(false);
        calculateBtn.SetActive(false);
        bigResultLb.gameObject.SetActive(true);
        var isCorrect = true;
        var algorithm = calculate(out isCorrect);
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }

        algorithm.calculation();
        var result = algorithm.simpleResultOutput();
        var builder = new StringBuilder(100);
        for (var i = 0; i < result.Length; i++)
        {
            if (i != 0)
            {
                builder.Append("\n");
            }

            builder.Append(result[i]);
        }

        resultLb.text = string.Empty;
        resultLb.DOText(builder.ToString(), 1.0f);

        // Full results are separated by a blank line and typed over two seconds, slower than the
        // short label.
        result = algorithm.resultOutput();
        builder = new StringBuilder(100);
        for (var i = 0; i < result.Length; i++)
        {
            if (i != 0)
            {
                builder.Append("\n\n");
            }

            builder.Append(result[i]);
        }

        bigResultLb.text = string.Empty;
        bigResultLb.DOText(builder.ToString(), 2.0f);
        // Swapping handlers keeps exactly one listener on the button, so the next click collapses;
        // shrinkBtnClicked swaps them back.
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(shrinkBtnClicked);
    }

    public void shrinkBtnClicked()
    {
        // Restores the input view and mode so the return button leaves the scene again.
        mode = SceneMode.InputData;
        extendBtnImage.sprite = sprites[0];
        scrollRect.SetActive(true);
        calculateBtn.SetActive(true);
        bigResultLb.gameObject.SetActive(false);
        extendBtn.onClick.RemoveListener(shrinkBtnClicked);
        extendBtn.onClick.AddListener(extendBtnClicked);
    }
}
