/*
 * Computes a column's eccentricity from reinforcement the user has entered. Inputs come from
 * GameItem rows built from the "Xmls/212" description. calculate parses them into a
 * ColumnCompression set to SolveE0, and the resulting text is typed into the result labels. Start
 * caches UI references, then applies a saved file or the defaults through loadFile, then attaches
 * the dropdown and settings listeners. The extend button switches between the input view and a
 * full-result view by swapping its own listener, and mode lets the return button leave that view
 * before leaving the scene. saveFile and loadFile persist the items as ordered Item nodes.
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

///<summary>
///柱偏心距计算
///</summary>
public class GameManager212 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IExtendCtrl
{
    private GameItem[] items;
    private PopContainerItem[] popItems;

    private string currentName;

    private SceneMode m_mode;
    public SceneMode mode { get { return m_mode; } set { m_mode = value; } }
    private Button extendBtn;
    private Image extendBtnImage;
    private Sprite[] sprites;
    private GameObject scrollRect;
    private GameObject calculateBtn;
    private Text resultLb;
    private Text bigResultLb;

    private string m_typeStr;
    public string typeStr { get { return m_typeStr; } set { m_typeStr = value; } }
    private string m_spriteStr;
    public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; } }

    private void Start()
    {
        Umeng.Analytics.Event("柱偏心距");
        currentName = "212";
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
        // Items are addressed by position throughout: 1 safety factor, 4 L0, 5 eccentric-side
        // dropdown, 6 N, 9 b, 10 h, 11 to 14 bar areas and cover distances, 17 concrete, and 18 to
        // 23 the two bar types with their custom strength and modulus inputs.
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        StaticFunctions.setGameInputLb1Content(items[12], "<size=40>纵筋中心到砼边距离</size><size=30>(远轴力侧)</size>");
        StaticFunctions.setGameInputLb1Content(items[14], "<size=40>纵筋中心到砼边距离</size><size=30>(近轴力侧)</size>");
        // loadFile runs before the dropdown listeners are attached and calls the three handlers
        // itself, so the labels and the visibility of the custom fields match the loaded or
        // default selections.
        this.loadFile(SettingParas.fileName);  //根据设置控制  
        items[5].addListener(dropdown1Changed);
        items[18].addListener(dropdown3Changed);
        items[21].addListener(dropdown4Changed);
        // The button starts on extendBtnClicked, and the two view methods swap this listener back
        // and forth.
        extendBtn.onClick.AddListener(extendBtnClicked);
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Popup 0 is the unit toggle and popup 1 the decimal-places field; both are seeded from
        // the current global settings before their listeners are added.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListener(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListener(settingsInputEnded);
    }

    public void returnBtnClicked()
    {
        // In the full-result view, back returns to the input view instead of leaving the scene.
        if(mode== SceneMode.InputData)
            SceneManager.LoadScene("MainScene");
        else
            this.shrinkBtnClicked();
    }

    public void setInstructElements()
    {

    }

    public void calculateBtnClicked()
    {
        bool isCorrect = true;        
        var ccd = this.calculate(out isCorrect);  
        // The alert only informs the user; calculation still runs with whatever values calculate
        // produced.
        if(!isCorrect) new AlertContainer("有数据格式错误\n自动处理为正常值",true);
        ccd.calculation();
        string[] rs = ccd.simpleResultOutput();
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < rs.Length; i++)
        {
            // Lines are joined with single newlines, so {"a","b"} becomes "a\nb".
            if (i != 0) sb.Append("\n");
            sb.Append(rs[i]);
        }
        // The label is cleared so the one-second DOText tween types the new text starting from an
        // empty label.
        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1);
    }

    private BasicClass calculate(out bool isCorrect)
    {
        // A failed TryParse sets its field to 0 and clears isCorrect, but parsing continues, so
        // every field is written. For example, "12a" in item 6 gives N = 0.
        isCorrect = true;
        ColumnCompression ccd = new ColumnCompression();
        ccd.caseJudge = ColumnCompression.CalculationType.SolveE0;
        if (!double.TryParse(items[1].value, out ccd.safetyFactor)) isCorrect = false;
        if (!double.TryParse(items[4].value, out ccd.L0)) isCorrect = false;
        if (!double.TryParse(items[6].value, out ccd.N)) isCorrect = false;
        if (!double.TryParse(items[9].value, out ccd.b)) isCorrect = false;
        if (!double.TryParse(items[10].value, out ccd.h)) isCorrect = false;
        if (!double.TryParse(items[11].value, out ccd.As2)) isCorrect = false;
        if (!double.TryParse(items[12].value, out ccd.a2)) isCorrect = false;
        if (!double.TryParse(items[13].value, out ccd.As1)) isCorrect = false;
        if (!double.TryParse(items[14].value, out ccd.a1)) isCorrect = false;

        // Dropdown index 0 uses b as the eccentric dimension d. Any other index uses h.
        if (items[5].selectedIndex == 0) ccd.d = ccd.b;
        else ccd.d = ccd.h;

        // Material types come from the dropdown indices of items 17, 18 and 21, looked up through
        // MaterialClass.
        ccd.setConcreteParameter = MaterialClass.getConcreteType(items[17].selectedIndex);
        ccd.setSteelBarParameter2 = MaterialClass.getBarType(items[18].selectedIndex);
        // Custom strength and modulus are read only when the dropdown's displayed text matches
        // this option. They are assigned after the bar type setter runs. When the text does not
        // match, items 19 and 20 are not read.
        if (items[18].value == "自定义")
        {
            if (!double.TryParse(items[19].value, out ccd.fy2)) isCorrect = false;
            if (!double.TryParse(items[20].value, out ccd.Es2)) isCorrect = false;
        }
        ccd.setSteelBarParameter1 = MaterialClass.getBarType(items[21].selectedIndex);
        if (items[21].value == "自定义")
        {
            if (!double.TryParse(items[22].value, out ccd.fy1)) isCorrect = false;
            if (!double.TryParse(items[23].value, out ccd.Es1)) isCorrect = false;
        }
        return ccd;
    }
    /// <summary>
    /// Index 0 marks b (item 9) as the eccentric side and any other index h (item 10); the other
    /// item gets its own label back.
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
    /// Shows the custom inputs 19 and 20 only for index 4 of the bar dropdown. calculate decides
    /// whether to read them by the dropdown's text, not by this index.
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
    /// Same rule for the second bar dropdown: items 22 and 23 are shown only at index 4.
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

    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        // The unit setting is stored globally and pushed to every item, so all rows change
        // together.
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    private void settingsInputEnded(string valueStr)
    {
        // Only integers from 0 to 10 inclusive are stored. "12" triggers an alert and resets the
        // popup to the current value. Non-integer text is ignored with no alert and no reset.
        int digit = 0;
        if (int.TryParse(valueStr, out digit))
        {
            if (digit >= 0 && digit <= 10)
            {
                SettingParas.Decimal = digit;
                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    public void saveFile(string fileName)
    {
        XmlDocument xml = new XmlDocument();
        // ToFileTime yields the current time as a count of 100-nanosecond ticks. The same string
        // names the file and fills the Date attribute.
        string date = System.DateTime.Now.ToFileTime().ToString();
        // The file is named as persistentDataPath, "//", "212.", the tick string, versionName,
        // ".xml".
        string path = Application.persistentDataPath + "//" + currentName + "." + date + SettingParas.versionName + ".xml";
        XmlElement saveFile = xml.CreateElement("SaveFile");
        saveFile.SetAttribute("FileName", fileName);
        saveFile.SetAttribute("Type", currentName);
        saveFile.SetAttribute("TypeStr", m_typeStr);
        saveFile.SetAttribute("SpriteStr", m_spriteStr);
        saveFile.SetAttribute("Date", date);
        xml.AppendChild(saveFile);
        // One Item child is written per item, in array order. loadFile relies on that order.
        foreach (var item in items)
        {
            XmlElement xmlE = xml.CreateElement("Item");
            saveFile.AppendChild(item.saveXmlElement(xmlE));
        }
        xml.Save(path);
    }

    public void loadFile(string fileName)
    {
        // With no file name, nothing is read and no alert appears. Index 1 marks h as the
        // eccentric side, and index 0 hides both custom bar pairs.
        if (fileName == string.Empty) { this.dropdown1Changed(1); this.dropdown3Changed(0); this.dropdown4Changed(0); return; }
        XmlDocument xml = new XmlDocument();
        // A null resolver stops the XML loader from fetching external resources referenced by the
        // file.
        xml.XmlResolver = null;
        // No separator is added here, so fileName must begin with its own.
        string path = Application.persistentDataPath + fileName;
        xml.Load(path);
        XmlNodeList nodeList = xml.SelectSingleNode("SaveFile").ChildNodes;
        int count = nodeList.Count;
        // The count comes from the file, and node i is loaded into items[i].
        for (int i = 0; i < count; i++)
        {
            items[i].loadXmlNode(nodeList[i]);
        }
        this.dropdown1Changed(items[5].selectedIndex);
        this.dropdown3Changed(items[18].selectedIndex);
        this.dropdown4Changed(items[21].selectedIndex);
        new AlertContainer("文件已加载成功", false);
    }

    public void extendBtnClicked()
    {
        // mode is set first so that returnBtnClicked routes through shrinkBtnClicked while this
        // view is open.
        this.mode = SceneMode.BigResultOutput;
        extendBtnImage.sprite = sprites[1];
        scrollRect.SetActive(false);
        calculateBtn.SetActive(false);
        bigResultLb.gameObject.SetActive(true);
        bool isCorrect = true;
        // Inputs are re-parsed here rather than reusing the last calculateBtnClicked result.
        var ccd = this.calculate(out isCorrect);        
        if (!isCorrect) new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        ccd.calculation();
        string[] rs = ccd.simpleResultOutput();
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < rs.Length; i++)
        {
            if (i != 0) sb.Append("\n");
            sb.Append(rs[i]);
        }
        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1);
        // The full output separates entries with blank lines and types over two seconds.
        rs = ccd.resultOutput();
        sb = new StringBuilder(100);
        for (int i = 0; i < rs.Length; i++)
        {
            if (i != 0) sb.Append("\n\n");
            sb.Append(rs[i]);
        }
        bigResultLb.text = string.Empty;
        bigResultLb.DOText(sb.ToString(), 2);
        // The listener swap makes the same button shrink the view on its next click.
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(shrinkBtnClicked);
    }

    public void shrinkBtnClicked()
    {
        // Reverses extendBtnClicked: it restores the input widgets and hands the button back to
        // extendBtnClicked.
        this.mode = SceneMode.InputData;
        extendBtnImage.sprite = sprites[0];
        scrollRect.SetActive(true);
        calculateBtn.SetActive(true);
        bigResultLb.gameObject.SetActive(false);
        extendBtn.onClick.RemoveListener(shrinkBtnClicked);
        extendBtn.onClick.AddListener(extendBtnClicked);
    }
}
