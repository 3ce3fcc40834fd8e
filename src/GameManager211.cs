/*
 * Runs one input-and-result screen that fills a ColumnCompression from on-screen rows and shows
 * its output. Start builds the rows from the "Xmls/211" layout, relabels two rows, restores saved
 * inputs, and then attaches three dropdown handlers. Two of the handlers reveal extra rows for
 * custom steel, and one relabels the section-size rows for the chosen side. The calculate and
 * extend paths share calculate(). Mode tracks whether the expanded result view is open, and the
 * extend button alternates between the extend and shrink handlers.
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

public class GameManager211 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl
{
    /// <summary>
    /// Row indices used below (5, 9 to 14, 17 to 23) must match the layout's order; saved files are
    /// mapped back onto this array by position.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private string currentName;
    private SceneMode m_mode;
    private Button extendBtn;
    private Image extendBtnImage;
    /// <summary>
    /// Index 0 is the button image for the input view and index 1 the image for the expanded view.
    /// </summary>
    private Sprite[] sprites;
    private GameObject scrollRect;
    private GameObject calculateBtn;
    private Text resultLb;
    private Text bigResultLb;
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
        Umeng.Analytics.Event("柱偏心轴压力");
        currentName = "211";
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
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);

        // The labels use rich-text size tags so the side note prints smaller than the main
        // caption; items[12] and items[14] are the rows calculate reads as a2 and a1.
        StaticFunctions.setGameInputLb1Content(items[12], "<size=40>纵筋中心到砼边距离</size><size=30>(远轴力侧)</size>");
        StaticFunctions.setGameInputLb1Content(items[14], "<size=40>纵筋中心到砼边距离</size><size=30>(近轴力侧)</size>");
        // Loading comes before the listeners are attached; loadFile calls the handlers itself to
        // match labels and visibility to the restored selections.
        loadFile(SettingParas.fileName);
        items[5].addListener(dropdown1Changed);
        items[18].addListener(dropdown3Changed);
        items[21].addListener(dropdown4Changed);
        extendBtn.onClick.AddListener(extendBtnClicked);

        //popContainer
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // popItems[0] controls unit labels and popItems[1] the decimal places, both seeded from
        // SettingParas.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListener(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[1].addListener(settingsInputEnded);
    }

    public void returnBtnClicked()
    {
        // When results are expanded, back collapses them instead of returning to the main scene.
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
        // Fields that failed to parse hold 0 and the calculation still runs; the alert is
        // informational only.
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
        // The label is emptied so DOText animates the full text over one second.
        resultLb.DOText(builder.ToString(), 1.0f);
    }

    /// <summary>
    /// Parses the rows into ColumnCompression in index order and clears isCorrect on any failure
    /// without stopping, so every field still gets a value.
    /// </summary>
    BasicClass calculate(out bool isCorrect)
    {
        isCorrect = true;
        var designMethod = new ColumnCompression();
        if (!double.TryParse(items[1].value, out designMethod.safetyFactor))
        {
            isCorrect = false;
        }

        // items[5] is skipped here because it is the side dropdown, read below to choose d.
        if (!double.TryParse(items[4].value, out designMethod.L0))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[6].value, out designMethod.e0))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[9].value, out designMethod.b))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[10].value, out designMethod.h))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[11].value, out designMethod.As2))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[12].value, out designMethod.a2))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[13].value, out designMethod.As1))
        {
            isCorrect = false;
        }

        if (!double.TryParse(items[14].value, out designMethod.a1))
        {
            isCorrect = false;
        }

        // The eccentric side selects which dimension becomes d: index 0 uses b, any other index
        // uses h.
        if (items[5].selectedIndex == 0)
        {
            designMethod.d = designMethod.b;
        }
        else
        {
            designMethod.d = designMethod.h;
        }


        // The material presets are assigned before any custom override, so typed fy2 and Es2
        // replace the preset values only when the option text is "自定义".
        designMethod.setConcreteParameter = MaterialClass.getConcreteType(items[17].selectedIndex);
        designMethod.setSteelBarParameter2 = MaterialClass.getBarType(items[18].selectedIndex);
        if (items[18].value == "自定义")
        {
            if (!double.TryParse(items[19].value, out designMethod.fy2))
            {
                isCorrect = false;
            }

            if (!double.TryParse(items[20].value, out designMethod.Es2))
            {
                isCorrect = false;
            }
        }

        // The same override applies to the other bar set: its preset first, then fy1 and Es1 when
        // the custom option is chosen.
        designMethod.setSteelBarParameter1 = MaterialClass.getBarType(items[21].selectedIndex);
        if (items[21].value == "自定义")
        {
            if (!double.TryParse(items[22].value, out designMethod.fy1))
            {
                isCorrect = false;
            }

            if (!double.TryParse(items[23].value, out designMethod.Es1))
            {
                isCorrect = false;
            }
        }

        return designMethod;
    }

    /// <summary>
    /// Relabels the section fields for the chosen eccentric side. Index 0 marks items[9]; any
    /// other index marks items[10]; the other item gets its own label back.
    /// </summary>
    public void dropdown1Changed(int value)
    {
        if (value == 0)
        {
            StaticFunctions.setGameInputLb1Content(items[9], "截面短边(偏心边)");
            StaticFunctions.setGameInputLb1Content(items[10], "截面长边h");
        }
        else
        {
            StaticFunctions.setGameInputLb1Content(items[10], "截面长边(偏心边)");
            StaticFunctions.setGameInputLb1Content(items[9], "截面短边b");
        }
    }


    /// <summary>
    /// Shows both custom rows (fy2 and Es2) together at index 4; calculate checks the option text
    /// instead, so both must refer to the same entry.
    /// </summary>
    public void dropdown3Changed(int value)
    {
        if (value == 4)
        {
            items[19].setActive(true);
            items[20].setActive(true);
        }
        else
        {
            items[19].setActive(false);
            items[20].setActive(false);
        }
    }

    /// <summary>
    /// Same pairing for the other bar set: index 4 shows the rows calculate reads as fy1 and Es1.
    /// </summary>
    public void dropdown4Changed(int value)
    {
        if (value == 4)
        {
            items[22].setActive(true);
            items[23].setActive(true);
        }
        else
        {
            items[22].setActive(false);
            items[23].setActive(false);
        }
    }

    /// <summary>
    /// Persists the unit choice and applies it to every row.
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
    /// Keeps the decimal places within 0 to 10 and puts the old value back when the entry is out of
    /// range; text that is not an integer is ignored.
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
    /// The file name on disk is built from the screen number, a file-time stamp and the version;
    /// the user's name is kept only as the FileName attribute.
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
        foreach (var item in items)
        {
            var itemElement = doc.CreateElement("Item");
            element.AppendChild(item.saveXmlElement(itemElement));
        }

        doc.Save(path);
    }

    public void loadFile(string fileName)
    {
        // A fresh sheet starts with side index 1, so items[10] carries the eccentric label, and
        // both custom-steel row pairs hidden.
        if (fileName == string.Empty)
        {
            dropdown1Changed(1);
            dropdown3Changed(0);
            dropdown4Changed(0);
            return;
        }

        var doc = new XmlDocument();
        var path = Application.persistentDataPath + fileName;
        doc.Load(path);
        var nodes = doc.SelectSingleNode("SaveFile").ChildNodes;
        var length = nodes.Count;
        // Nodes are applied by position, so the saved file and items must share the same row
        // order.
        for (var i = 0; i < length; ++i)
        {
            items[i].loadXmlNode(nodes[i]);
        }

        // Re-applies labels and visibility from the restored dropdown selections.
        dropdown1Changed(items[5].selectedIndex);
        dropdown3Changed(items[18].selectedIndex);
        dropdown4Changed(items[21].selectedIndex);
        new AlertContainer("文件已加载成功", false);
    }

    public void extendBtnClicked()
    {
        // Enters the expanded view, hiding the inputs and calculate button before recomputing so
        // both labels reflect current inputs.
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

        // The full output is separated by blank lines and typed over two seconds.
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
        // The button now collapses on its next click; shrinkBtnClicked restores the original
        // handler.
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(shrinkBtnClicked);
    }

    public void shrinkBtnClicked()
    {
        // Returns to input mode so the back button leaves the scene again.
        mode = SceneMode.InputData;
        extendBtnImage.sprite = sprites[0];
        scrollRect.SetActive(true);
        calculateBtn.SetActive(true);
        bigResultLb.gameObject.SetActive(false);
        extendBtn.onClick.RemoveListener(shrinkBtnClicked);
        extendBtn.onClick.AddListener(extendBtnClicked);
    }
}
