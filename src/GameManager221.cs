/*
 * Feeds a ColumnDesign with axial force N, moment M, section size and cover distances. No bar
 * areas are read, unlike the eccentricity screen. Inputs come from GameItem rows built from
 * "Xmls/221", and the computed lines are typed into a short result label. A fuller result view
 * opens and closes through the extend button by swapping its listener. Start caches UI references,
 * applies a saved file or the defaults through loadFile, and only then attaches listeners. Save
 * and load map ordered Item nodes to item positions.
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
///柱正截面配筋计算
///</summary>
public class GameManager221 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl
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
        Umeng.Analytics.Event("柱正截面配筋");
        currentName = "221";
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
        // Positions used here: 1 safety factor, 4 L0, 5 eccentric-side dropdown, 6 N, 7 M, 10 b,
        // 11 h, 13 and 14 cover distances, 17 concrete, and 18 to 23 the two bar types with their
        // custom strength and modulus fields.
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        items[7].setElementSpecialSize();
        StaticFunctions.setGameInputLb1Content(items[13], "<size=40>纵筋中心到砼边距离</size><size=30>(远轴力侧)</size>");
        StaticFunctions.setGameInputLb1Content(items[14], "<size=40>纵筋中心到砼边距离</size><size=30>(近轴力侧)</size>");
        // loadFile invokes the dropdown handlers directly, so labels and custom-field visibility
        // are correct before any listener exists.
        this.loadFile(SettingParas.fileName);  //根据设置控制  
        items[5].addListener(dropdown1Changed);
        items[18].addListener(dropdown3Changed);
        items[21].addListener(dropdown4Changed);
        // Initial handler; extendBtnClicked and shrinkBtnClicked swap it on each toggle.
        extendBtn.onClick.AddListener(extendBtnClicked);
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListener(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListener(settingsInputEnded);
    }
    public void returnBtnClicked()
    {
        // In the full-result view, back closes that view rather than loading MainScene.
        if (mode == SceneMode.InputData)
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
        // The warning does not stop the computation; unparsed fields are already 0.
        if (!isCorrect) new AlertContainer("有数据格式错误\n自动处理为正常值",true);
        ccd.calculation();
        string[] rs = ccd.simpleResultOutput();
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < rs.Length; i++)
        {
            if (i != 0) sb.Append("\n");
            sb.Append(rs[i]);
        }
        // Clearing first lets the DOText tween type the result in from an empty label over one
        // second.
        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1);
    }

    private BasicClass calculate(out bool isCorrect)
    {
        // Each TryParse that fails leaves its field at 0 and marks isCorrect false. The remaining
        // fields are still parsed, so an empty M gives M = 0.
        isCorrect = true;
        ColumnDesign ccd = new ColumnDesign();
        if (!double.TryParse(items[1].value, out ccd.safetyFactor)) isCorrect = false;
        if (!double.TryParse(items[4].value, out ccd.L0)) isCorrect = false;
        if (!double.TryParse(items[6].value, out ccd.N)) isCorrect = false;
        if (!double.TryParse(items[7].value, out ccd.M)) isCorrect = false;
        if (!double.TryParse(items[10].value, out ccd.b)) isCorrect = false;
        if (!double.TryParse(items[11].value, out ccd.h)) isCorrect = false;

        // Index 0 takes b as the eccentric dimension d, and any other index takes h. b and h must
        // be parsed before this copy.
        if (items[5].selectedIndex == 0) ccd.d = ccd.b;
        else ccd.d = ccd.h;

        if (!double.TryParse(items[13].value, out ccd.a2)) isCorrect = false;
        if (!double.TryParse(items[14].value, out ccd.a1)) isCorrect = false;

        ccd.setConcreteParameter = MaterialClass.getConcreteType(items[17].selectedIndex);
        ccd.setSteelBarParameter2 = MaterialClass.getBarType(items[18].selectedIndex);
        // The custom fy2 and Es2 are read only when the displayed dropdown text matches this
        // option. They are written after the bar type setter.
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
    public void dropdown1Changed(int value)
    {
        // Index 0 marks b (item 10) as the eccentric side and any other index h (item 11).
        if (value == 0)
        {
            StaticFunctions.setGameInputLb1Content(items[10], "截面短边(偏心边)");
            StaticFunctions.setGameInputLb1Content(items[11], "截面长边h");
        }
        else
        {
            StaticFunctions.setGameInputLb1Content(items[11], "截面长边(偏心边)");
            StaticFunctions.setGameInputLb1Content(items[10], "截面短边b");
        }
    }
    /// <summary>
    /// Items 19 and 20 are visible only at index 4. calculate reads them by the dropdown's text,
    /// not by this index.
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
    /// Same rule for items 22 and 23 under the bar dropdown at item 21.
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
    /// Stores the unit flag globally and applies it to every item before confirming.
    /// </summary>
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Accepts integers 0 to 10. "11" alerts and restores the popup to the stored value; text that
    /// is not an integer does nothing.
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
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
        // The FileTime tick count both names the file and is stored as the Date attribute.
        string date = System.DateTime.Now.ToFileTime().ToString();
        // persistentDataPath, "//", "221.", the ticks, versionName and ".xml" are concatenated
        // into the path.
        string path = Application.persistentDataPath + "//" + currentName + "." + date + SettingParas.versionName + ".xml";
        XmlElement saveFile = xml.CreateElement("SaveFile");
        saveFile.SetAttribute("FileName", fileName);
        saveFile.SetAttribute("Type", currentName);
        saveFile.SetAttribute("TypeStr", m_typeStr);
        saveFile.SetAttribute("SpriteStr", m_spriteStr);
        saveFile.SetAttribute("Date", date);
        xml.AppendChild(saveFile);
        // Items are serialized in array order, which loadFile reproduces by index.
        foreach (var item in items)
        {
            XmlElement xmlE = xml.CreateElement("Item");
            saveFile.AppendChild(item.saveXmlElement(xmlE));
        }
        xml.Save(path);
    }

    public void loadFile(string fileName)
    {
        // An empty name skips file reading. Index 1 marks h as eccentric, and index 0 hides both
        // custom bar pairs.
        if (fileName == string.Empty) { this.dropdown1Changed(1); this.dropdown3Changed(0); this.dropdown4Changed(0); return; }
        XmlDocument xml = new XmlDocument();
        // Clearing the resolver stops the loader from resolving external resources in the file.
        xml.XmlResolver = null;
        // fileName is appended directly, so it must carry the leading separator.
        string path = Application.persistentDataPath + fileName;
        xml.Load(path);
        XmlNodeList nodeList = xml.SelectSingleNode("SaveFile").ChildNodes;
        int count = nodeList.Count;
        // Child node i restores items[i], so the saved order must match the item order.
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
        // Setting mode first makes returnBtnClicked call shrinkBtnClicked while this view is
        // shown.
        this.mode = SceneMode.BigResultOutput;
        extendBtnImage.sprite = sprites[1];
        scrollRect.SetActive(false);
        calculateBtn.SetActive(false);
        bigResultLb.gameObject.SetActive(true);
        bool isCorrect = true;
        // Re-parses the inputs so both labels reflect the current entries.
        var ccd = this.calculate(out isCorrect);
        if (!isCorrect) new AlertContainer("有数据格式错误\n自动处理为正常值",true);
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
        // Full result entries are separated by blank lines and typed over two seconds.
        rs = ccd.resultOutput();
        sb = new StringBuilder(100);
        for (int i = 0; i < rs.Length; i++)
        {
            if (i != 0) sb.Append("\n\n");
            sb.Append(rs[i]);
        }
        bigResultLb.text = string.Empty;
        bigResultLb.DOText(sb.ToString(), 2);
        // After this swap the same button closes the view.
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(shrinkBtnClicked);
    }

    public void shrinkBtnClicked()
    {
        // Undoes extendBtnClicked and gives the button back to extendBtnClicked.
        this.mode = SceneMode.InputData;
        extendBtnImage.sprite = sprites[0];
        scrollRect.SetActive(true);
        calculateBtn.SetActive(true);
        bigResultLb.gameObject.SetActive(false);
        extendBtn.onClick.RemoveListener(shrinkBtnClicked);
        extendBtn.onClick.AddListener(extendBtnClicked);
    }

}
