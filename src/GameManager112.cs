/*
 * Runs one beam shear calculation screen. Start finds the UI objects, builds the input rows and
 * the settings pop-up rows from the XML layout named by currentName, restores a saved file when
 * one is named, and then attaches handlers that show or hide dependent rows. calculate reads the
 * rows by fixed index into a BeamShear. calculateBtnClicked and extendBtnClicked both run that
 * calculation and print the summary, and extendBtnClicked also prints the full report. One extend
 * button swaps its listener between extendBtnClicked and shrinkBtnClicked, and mode records which
 * view is shown so the return button knows whether to leave the scene or go back to input.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using InterfaceClass;
using System.Text;
using System.Xml;
using Algorithm;

public class GameManager112 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl
{
    /// <summary>
    /// Input rows built from the layout XML. Every handler, calculate and loadFile address them by
    /// fixed index, so these indices must match the row order in that file.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    /// <summary>
    /// Key "112" picks the XML layout, forms the prefix of the save-file name and is written as the
    /// Type attribute.
    /// </summary>
    private string currentName;

    /// <summary>
    /// InputData while the input list is shown and BigResultOutput while the full result is shown;
    /// returnBtnClicked branches on it.
    /// </summary>
    private SceneMode m_mode;
    public SceneMode mode
    {
        get { return m_mode; }
        set { m_mode = value; }
    }

    private Button extendBtn;
    private Image extendBtnImage;
    /// <summary>
    /// Index 0 holds the extend icon and index 1 the shrink icon; the two button handlers swap
    /// between them.
    /// </summary>
    private Sprite[] sprites;
    private GameObject scrollRect;
    private GameObject calculateBtn;

    private Text resultLb;
    private Text bigResultLb;

    /// <summary>
    /// Both strings are only copied into the root attributes of the save file by saveFile.
    /// </summary>
    private string m_typeStr;
    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }

    private string m_spriteStr;
    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }

    void Start()
    {
        //自定义事件
        Umeng.Analytics.Event("梁的斜截面承载力");

        // The order matters here: items must exist before loadFile fills them, and loadFile sets
        // the first visibility of dependent rows itself because the dropdown listeners are
        // attached only after it returns.
        currentName = "112";

        Transform container = GameObject.Find("Canvas/MainContainer").transform;

        //根据场景的不同，显示和隐藏元素
        scrollRect = container.Find("ScrollRect").gameObject;
        calculateBtn = container.Find("CalculateBtn").gameObject;

        //结果输出组件
        resultLb = container.Find("BottomContainer/Label1").GetComponent<Text>();
        bigResultLb = container.Find("BigRersultLb").GetComponent<Text>();

        //扩大 缩小 按钮
        sprites = new Sprite[2];
        sprites[0] = StaticFunctions.getSpriteInResources("Pics/UIPics/ExtendBtnImage");
        sprites[1] = StaticFunctions.getSpriteInResources("Pics/UIPics/ShrinkBtnImage");
        extendBtn = container.Find("BottomContainer/Button").GetComponent<Button>();
        extendBtnImage = container.Find("BottomContainer/Button/Image").GetComponent<Image>();

        //创建item
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);

        //加载可能存在的文件参数
        loadFile(SettingParas.fileName);

        //添加item监听器 标准-自定义计箍筋面积切换
        items[4].addListener(dropdown1Changed);

        //添加item监听器 箍筋材料 - 自定义
        items[15].addListener(dropdown3Changed);

        //添加item监听器 纵向钢筋材料 - 自定义
        items[17].addListener(dropdown4Changed);

        //添加item监听器 砼类型 - 自定义
        items[19].addListener(dropdown5Changed);

        //添加item监听器 荷载类型切换
        items[23].addListener(dropdown6Changed);

        //扩大按钮
        extendBtn.onClick.AddListener(extendBtnClicked);


        // popItems come from the same XML. Index 0 is the unit toggle and index 1 the
        // decimal-places field, and each is seeded from SettingParas before its listener is
        // attached.
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);

        //参数设置 单位开关
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListener(settingsToggles1Changed);

        //参数设置 小数位设置
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListener(settingsInputEnded);
    }




    //interface

    //返回按钮点击
    public void returnBtnClicked()
    {
        // In the enlarged result view, back only returns to the input view; from the input view it
        // loads the main scene.
        if (mode == SceneMode.InputData)
        {
            SceneManager.LoadScene("MainScene");
        }
        else
        {
            shrinkBtnClicked();
        }
    }

    //设置item的元素
    public void setInstructElements()
    {

    }

    //计算按钮-点击
    public void calculateBtnClicked()
    {
        //弹出提示信息
        bool isCorrect = true;
        // calculate never throws on bad text. An unparsable field becomes 0 through TryParse and
        // only clears isCorrect, so the alert is a warning and the calculation still runs on the
        // zeroed values. For example, a safety factor of "abc" gives safetyFactor 0 and the alert.
        BasicClass beam = calculate(out isCorrect);
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值");
        }


        //计算结果
        beam.calculation();


        //简要结果输出
        string[] result = beam.simpleResultOutput();
        // Joins the summary lines with single newlines, so {"A","B"} gives "A\nB". The label is
        // cleared first so that DOText types the new text from empty over one second.
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < result.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n");
            }

            sb.Append(result[i]);
        }
        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1.0f);
    }

    //计算
    BasicClass calculate(out bool isCorrect)
    {
        // isCorrect starts true and is only ever set to false, so one failed parse anywhere marks
        // the whole input.
        isCorrect = true;
        //建立一个梁抗剪类
        BeamShear beam = new BeamShear();

        // 获取安全系数
        if (!double.TryParse(items[1].value, out beam.safetyFactor))
        {
            isCorrect = false;
        }

        //根据箍筋标准或自定计算方法，取不同的参数
        if (items[4].value == "标准")
        {
            // The branch is picked by the row's text, while dropdown1Changed picks visible rows by
            // index 0 or 1. The standard entry must therefore stay at index 0, or hidden rows
            // would be read.
            if (!double.TryParse(items[5].value, out beam.n))
            {
                isCorrect = false;
            }
            if (!double.TryParse(items[6].value, out beam.dv))
            {
                isCorrect = false;
            }
            if (!double.TryParse(items[7].value, out beam.s))
            {
                isCorrect = false;
            }
        }
        else
        {
            // The custom branch sets n to 0 and reads Asv straight from row 8, the only row
            // dropdown1Changed shows for index 1.
            beam.n = 0;
            if (!double.TryParse(items[8].value, out beam.Asv))
            {
                isCorrect = false;
            }
        }


        // Asb, b and h are read whichever stirrup method is chosen.
        if (!double.TryParse(items[9].value, out beam.Asb))
        {
            isCorrect = false;
        }
        if (!double.TryParse(items[10].value, out beam.b))
        {
            isCorrect = false;
        }
        if (!double.TryParse(items[11].value, out beam.h))
        {
            isCorrect = false;
        }

        //取砼性质
        beam.setConcreteParameter = MaterialClass.getConcreteType(items[14].selectedIndex);

        //取箍筋性质
        beam.setStirrupParameter = MaterialClass.getBarType(items[15].selectedIndex);
        // The preset for the selected index is assigned first. Only for the custom entry is fyv
        // then parsed from row 16, which dropdown3Changed shows at index 4, so the typed value is
        // the last write to fyv here.
        if (items[15].value == "自定义" && !double.TryParse(items[16].value, out beam.fyv))
        {
            isCorrect = false;
        }

        //取斜截面钢筋性质
        beam.setBendUpBarParameter = MaterialClass.getBarType(items[17].selectedIndex);
        if (items[17].value == "自定义" && !double.TryParse(items[18].value, out beam.fy))
        {
            isCorrect = false;
        }

        // a first takes its preset from the cover table. Row 20 overwrites it only for the custom
        // entry, which dropdown5Changed ties to index 5.
        beam.a = MaterialClass.getCInBeams(items[19].selectedIndex);
        if (items[19].value == "自定义" && !double.TryParse(items[20].value, out beam.a))
        {
            isCorrect = false;
        }

        //取剪压比验算中，荷载类型
        beam.loadJudge = (BeamShear.LoadType)items[23].selectedIndex;
        // The dropdown index is cast straight to LoadType, so the list order must match that enum.
        // Only index 0 parses av, and dropdown6Changed shows row 24 for that same index.
        if (items[23].selectedIndex == 0)
        {
            //只有集中荷载需要计算剪跨

            if (!double.TryParse(items[24].value, out beam.av))     //解析文本获取集中荷载到支座距离
            {
                isCorrect = false;
            }
        }



        return beam;    //返回梁
    }





    //item 列表下拉框变化触发
    public void dropdown1Changed(int value)
    {
        // Shows either the three standard rows 5 to 7 or the single custom row 8; any other index
        // changes nothing.
        switch (value)
        {
            case 0:     //标准
                items[5].setActive(true);
                items[6].setActive(true);
                items[7].setActive(true);
                items[8].setActive(false);
                break;

            case 1:     //自定
                items[5].setActive(false);
                items[6].setActive(false);
                items[7].setActive(false);
                items[8].setActive(true);
                break;
        }
    }

    //item 列表下拉框变化触发
    public void dropdown3Changed(int value)
    {
        // Index 4 of the stirrup material list shows the custom strength row 16; every other index
        // hides it.
        if (value == 4)
        {
            items[16].setActive(true);
        }
        else
        {
            items[16].setActive(false);
        }
    }

    //item 列表下拉框变化触发
    public void dropdown4Changed(int value)
    {
        // Index 4 of the bar material list shows the custom strength row 18 read by calculate.
        if (value == 4)
        {
            items[18].setActive(true);
        }
        else
        {
            items[18].setActive(false);
        }
    }

    //item 列表下拉框变化触发
    public void dropdown5Changed(int value)
    {
        // The cover list has its custom entry at index 5, one later than the bar lists.
        if (value == 5)
        {
            items[20].setActive(true);
        }
        else
        {
            items[20].setActive(false);
        }
    }

    //item 列表下拉框变化触发
    public void dropdown6Changed(int value)
    {
        // Row 24 is shown only for load index 0, the one case in which calculate parses av.
        if (value == 0)
        {
            items[24].setActive(true);
        }
        else
        {
            items[24].setActive(false);
        }
    }

    //参数设置 开启单位开关
    private void settingsToggles1Changed(bool value)
    {
        // The setting is stored globally and applied at once to the unit label of every current
        // row.
        SettingParas.isShowUnit = value;
        foreach (GameItem gi in items)
        {
            gi.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    //参数设置 设置小数位输入文本
    private void settingsInputEnded(string valueStr)
    {
        int valueInt = 0;
        // Non-integer text is ignored, with no alert and no reset. An integer outside 0 to 10, for
        // example 12, raises an alert and rewrites the field with the current Decimal value.
        if (int.TryParse(valueStr, out valueInt))
        {
            if (valueInt >= 0 && valueInt <= 10)
            {
                SettingParas.Decimal = valueInt;
                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10");
                popItems[1].setElement(SettingParas.Decimal + string.Empty);
            }
        }
    }





    //接口 存储变量
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();


        // ToFileTime gives the current time as a Windows file time (100-nanosecond intervals since
        // 1601 UTC). That number serves as the Date attribute and as part of the file name
        // "112.<ticks><versionName>.xml".
        string filetime = DateTime.Now.ToFileTime().ToString();
        string filePathStr = Application.persistentDataPath + "//" + currentName + "." + filetime + SettingParas.versionName + ".xml";

        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", fileName);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", filetime);
        doc.AppendChild(root);

        // Writes one Item element per row, in array order. loadFile matches child nodes to rows by
        // position, so this order is what ties the two methods together.
        foreach (GameItem gi in items)
        {
            XmlElement element = doc.CreateElement("Item");
            root.AppendChild(gi.saveXmlElement(element));
        }
        doc.Save(filePathStr);
    }

    //接口 加载变量
    public void loadFile(string fileName)
    {
        // An empty name means a fresh screen. Dependent rows get their default visibility, load
        // index 1 hides the av row, and no file is read.
        if (fileName == string.Empty)
        {
            dropdown1Changed(0);    //标准-自定义计箍筋面积切换
            dropdown3Changed(0);   //箍筋材料
            dropdown4Changed(0);   //纵筋材料
            dropdown5Changed(0);   //砼材料
            dropdown6Changed(1);    //剪压比荷载类型
            return;
        }
        XmlDocument doc = new XmlDocument();

        // fileName is appended to persistentDataPath with no separator, so it must carry its own
        // leading separator.
        string path = Application.persistentDataPath + fileName;

        doc.Load(path);

        XmlNodeList nodes = doc.SelectSingleNode("SaveFile").ChildNodes;

        // Node i fills items[i], so rows beyond the node count keep the values the factory built.
        int c = nodes.Count;
        for (int i = 0; i < c; i++)
        {
            items[i].loadXmlNode(nodes[i]);
        }

        //手动触发隐藏显示变化的元素

        dropdown1Changed(items[4].selectedIndex);    //标准-自定义计箍筋面积切换
        // Visibility is recomputed from the loaded selections because the listeners are not
        // attached yet when Start calls this method.
        dropdown3Changed(items[15].selectedIndex);   //箍筋材料
        dropdown4Changed(items[17].selectedIndex);   //纵筋材料
        dropdown5Changed(items[19].selectedIndex);   //砼材料
        dropdown6Changed(items[23].selectedIndex);  //剪压比荷载类型

        new AlertContainer("文件已加载成功", false);
    }






    //接口扩大按钮 扩大
    public void extendBtnClicked()
    {
        // Enters the big-result view by hiding the input list and calculate button and showing the
        // large label. It then runs the same calculation and summary as calculateBtnClicked.
        mode = SceneMode.BigResultOutput;
        //Sprite之间的变化
        extendBtnImage.sprite = sprites[1];

        //根据场景的不同，显示和隐藏元素
        scrollRect.SetActive(false);
        calculateBtn.SetActive(false);
        bigResultLb.gameObject.SetActive(true);

        bool isCorrect = true;
        BasicClass beam = calculate(out isCorrect);
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值");
        }


        beam.calculation();


        string[] result = beam.simpleResultOutput();
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < result.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n");
            }

            sb.Append(result[i]);
        }
        resultLb.text = string.Empty;
        resultLb.DOText(sb.ToString(), 1.0f);



        // The full report puts a blank line between entries and types over two seconds, twice as
        // long as the summary.
        result = beam.resultOutput();
        sb = new StringBuilder(100);
        for (int i = 0; i < result.Length; i++)
        {
            if (i != 0)
            {
                sb.Append("\n\n");
            }

            sb.Append(result[i]);
        }
        bigResultLb.text = string.Empty;
        bigResultLb.DOText(sb.ToString(), 2.0f);


        // One button toggles the two views by swapping listeners, so the next click runs the other
        // handler.
        extendBtn.onClick.RemoveListener(extendBtnClicked);
        extendBtn.onClick.AddListener(shrinkBtnClicked);
    }

    //接口扩大按钮 压缩
    public void shrinkBtnClicked()
    {
        // Undoes the view changes of extendBtnClicked; both result labels keep their text until
        // the next calculation.
        mode = SceneMode.InputData;

        extendBtnImage.sprite = sprites[0];

        //根据场景的不同，显示和隐藏元素
        scrollRect.SetActive(true);
        calculateBtn.SetActive(true);
        bigResultLb.gameObject.SetActive(false);

        extendBtn.onClick.RemoveListener(shrinkBtnClicked);
        extendBtn.onClick.AddListener(extendBtnClicked);
    }
}
