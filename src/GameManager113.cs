/*
 * Runs one beam torsion calculation screen. Start finds the UI objects, builds the input rows and
 * the settings pop-up rows from the layout named by currentName, restores a saved file when one is
 * named, and then attaches handlers. calculate reads the rows by fixed index into a BeamTwist,
 * including a core section bcor by hcor that is either derived as b − 50 and h − 50 or typed in.
 * Edits to b and h refresh the core fields while the core is derived, and edits to the core fields
 * warn when they exceed the section. mode and the swapped listener on the extend button track
 * whether the input list or the full result is shown.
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

public class GameManager113 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl
{
    /// <summary>
    /// Input rows from the layout XML. Handlers, calculate and loadFile all address them by fixed
    /// index, so these indices must follow the row order in that file.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    /// <summary>
    /// Key "113" picks the XML layout, prefixes the save-file name and is written as the Type
    /// attribute.
    /// </summary>
    private string currentName;

    /// <summary>
    /// InputData while the input list is shown and BigResultOutput in the full-result view;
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
    /// Index 0 holds the extend icon and index 1 the shrink icon.
    /// </summary>
    private Sprite[] sprites;
    private GameObject scrollRect;
    private GameObject calculateBtn;

    private Text resultLb;
    private Text bigResultLb;

    /// <summary>
    /// Both strings are only copied into the save file's root attributes.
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
        Umeng.Analytics.Event("梁的扭曲截面承载力");

        // The order matters here: items must exist before loadFile fills them, and loadFile sets
        // row visibility itself because the listeners below are attached only after it returns.
        currentName = "113";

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
        //添加item监听器  是否有核心区
        items[13].addListener(dropdown2Changed);
        //截面尺寸变化时，更新核心区尺寸
        items[11].addListener(items12Ended);
        // items12Ended listens on row 11 (b) and items13Ended on row 12 (h). Each refills its
        // matching core field only while row 13 is at index 0.
        items[12].addListener(items13Ended);
        //核心区尺寸发生变化时，检查是否小于截面尺寸
        items[14].addListener(items15Ended);
        // items15Ended on row 14 and items16Ended on row 15 only warn when a core size exceeds the
        // section; they never change the value.
        items[15].addListener(items16Ended);

        //添加item监听器 箍筋材料 - 自定义
        items[19].addListener(dropdown4Changed);
        //添加item监听器 纵向材料 - 自定义
        items[21].addListener(dropdown5Changed);
        //添加item监听器 砼类型 - 自定义
        items[23].addListener(dropdown6Changed);

        //扩大按钮
        extendBtn.onClick.AddListener(extendBtnClicked);


        // popItems come from the same XML. Index 0 is the unit toggle and index 1 the
        // decimal-places field, each seeded from SettingParas before its listener is attached.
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
        // In the enlarged view, back only returns to input; from the input view it loads the main
        // scene.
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

    public void calculateBtnClicked()
    {
        //弹出提示信息
        bool isCorrect = true;
        // Unparsable fields become 0 and only clear isCorrect, so the alert warns while the
        // calculation still runs on the zeroed values.
        BasicClass beam = calculate(out isCorrect);
        if (!isCorrect)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值");
        }


        beam.calculation();


        string[] result = beam.simpleResultOutput();
        StringBuilder sb = new StringBuilder(100);
        // Joins the summary lines with single newlines. Clearing the label first lets DOText type
        // the text from empty over one second.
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

    BasicClass calculate(out bool isCorrect)
    {
        // isCorrect is only ever set to false, so one failed parse anywhere marks the whole input.
        isCorrect = true;
        //建立一个梁抗扭类
        BeamTwist beam = new BeamTwist();

        // 获取安全系数
        if (!double.TryParse(items[1].value, out beam.safetyFactor))
        {
            isCorrect = false;
        }

        //根据箍筋标准或自定计算方法，取不同的参数
        if (items[4].value == "标准")
        {
            // The standard text and index 0 of dropdown1Changed must stay the same entry, so that
            // the rows read here, 5 to 7, are the ones shown.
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
            // The custom branch sets n to 0 and reads Ast1 and Ast from rows 8 and 9, the two rows
            // dropdown1Changed shows for index 1.
            beam.n = 0;
            if (!double.TryParse(items[8].value, out beam.Ast1))
            {
                isCorrect = false;
            }
            if (!double.TryParse(items[9].value, out beam.Ast))
            {
                isCorrect = false;
            }
        }


        // AstL, b and h are read whichever stirrup method is chosen.
        if (!double.TryParse(items[10].value, out beam.AstL))
        {
            isCorrect = false;
        }
        if (!double.TryParse(items[11].value, out beam.b))
        {
            isCorrect = false;
        }
        if (!double.TryParse(items[12].value, out beam.h))
        {
            isCorrect = false;
        }

        // Index 0 of row 13 derives the core from the section just parsed, so b 300 and h 600 give
        // bcor 250 and hcor 550; this step must follow the parse of b and h. Any other index reads
        // the typed rows 14 and 15.
        if (items[13].selectedIndex == 0)
        {
            beam.bcor = beam.b - 50;
            beam.hcor = beam.h - 50;
        }
        else
        {
            if (!double.TryParse(items[14].value, out beam.bcor))
            {
                isCorrect = false;
            }
            if (!double.TryParse(items[15].value, out beam.hcor))
            {
                isCorrect = false;
            }
        }

        //取砼性质
        beam.setConcreteParameter = MaterialClass.getConcreteType(items[18].selectedIndex);

        //取箍筋性质
        beam.setStirrupParameter = MaterialClass.getBarType(items[19].selectedIndex);
        // The preset is assigned first, and only for the custom entry does row 20, shown by
        // dropdown4Changed at index 4, overwrite fyv.
        if (items[19].value == "自定义" && !double.TryParse(items[20].value, out beam.fyv))
        {
            isCorrect = false;
        }

        //取受扭纵筋性质
        beam.setLongitudinalBarParameter = MaterialClass.getBarType(items[21].selectedIndex);
        // The same rule holds for the torsion bars: row 22 overwrites fy only for the custom
        // entry, which dropdown5Changed shows at index 4.
        if (items[21].value == "自定义" && !double.TryParse(items[22].value, out beam.fy))
        {
            isCorrect = false;
        }

        beam.a = MaterialClass.getCInBeams(items[23].selectedIndex);
        // a takes the cover preset first; row 24 replaces it only for the custom entry, which
        // dropdown6Changed ties to index 5.
        if (items[23].value == "自定义" && !double.TryParse(items[24].value, out beam.a))
        {
            isCorrect = false;
        }

        // Returned as a BasicClass so that both calculate handlers can run and print it without
        // knowing the beam type.
        return beam;    //返回梁 引用变量
    }



    //item 列表下拉框变化触发
    public void dropdown1Changed(int value)
    {
        // Shows the standard rows 5 to 7 or the custom rows 8 and 9; indices other than 0 and 1
        // change nothing.
        switch (value)
        {
            case 0:     //标准
                items[5].setActive(true);
                items[6].setActive(true);
                items[7].setActive(true);
                items[8].setActive(false);
                items[9].setActive(false);
                break;

            case 1:     //自定
                items[5].setActive(false);
                items[6].setActive(false);
                items[7].setActive(false);
                items[8].setActive(true);
                items[9].setActive(true);
                break;
        }
    }

    public void dropdown2Changed(int value)
    {
        // Only index 1 shows the typed core rows. Index 0 hides them because calculate derives the
        // core from b and h instead.
        if (value == 1)
        {
            items[14].setActive(true);
            items[15].setActive(true);
        }
        else
        {
            items[14].setActive(false);
            items[15].setActive(false);
        }
    }

    //item 列表下拉框变化触发
    public void dropdown4Changed(int value)
    {
        // Index 4 of the stirrup material list shows the custom strength row 20.
        if (value == 4)
        {
            items[20].setActive(true);
        }
        else
        {
            items[20].setActive(false);
        }
    }

    //item 列表下拉框变化触发
    public void dropdown5Changed(int value)
    {
        // Index 4 of the torsion bar material list shows the custom strength row 22.
        if (value == 4)
        {
            items[22].setActive(true);
        }
        else
        {
            items[22].setActive(false);
        }
    }

    //item 列表下拉框变化触发
    public void dropdown6Changed(int value)
    {
        // Index 5 of the cover list shows the custom a row 24 read by calculate.
        if (value == 5)
        {
            items[24].setActive(true);
        }
        else
        {
            items[24].setActive(false);
        }
    }

    private void items12Ended(string valueStr)
    {
        // Runs when the width row finishes editing. While the core is derived, row 14 is rewritten
        // as b − 50, so "300" becomes "250", keeping the visible field in step with what calculate
        // uses.
        double b = 500;
        double.TryParse(valueStr, out b);

        if (items[13].selectedIndex == 0)
        {
            items[14].value = string.Empty + (b - 50);
        }
    }

    private void items13Ended(string valueStr)
    {
        // The same rule applies to height: while the core is derived, h 600 writes "550" into row
        // 15.
        double h = 250;
        double.TryParse(valueStr, out h);
        if (items[13].selectedIndex == 0)
        {
            items[15].value = string.Empty + (h - 50);
        }

    }

    private void items15Ended(string valueStr)
    {
        // Compares the new bcor with the current width in row 11, with unparsable text counting as
        // 0. An equal value passes: with b 300, a bcor of 320 alerts and a bcor of 300 does not.
        // The entered value is kept either way.
        double b = 0;
        double.TryParse(items[11].value, out b);
        double bcor = 0;
        double.TryParse(valueStr, out bcor);

        if (bcor > b)
        {
            new AlertContainer("输入有误\nbcor应比截面宽度b小");
        }
    }

    private void items16Ended(string valueStr)
    {
        // Checks hcor against the height in row 12 by the same rule: strictly greater alerts, and
        // the value stays as typed.
        double h = 0;
        double.TryParse(items[12].value, out h);
        double hcor = 0;
        double.TryParse(valueStr, out hcor);

        if (hcor > h)
        {
            new AlertContainer("输入有误\nhcor应比截面高度h小");
        }
    }

    //参数设置 开启单位开关
    private void settingsToggles1Changed(bool value)
    {
        // Stores the setting globally and applies it at once to the unit label of every current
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
        // Non-integer text is ignored silently. An integer outside 0 to 10, for example 12, alerts
        // and restores the field to the current Decimal value.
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


        // The Windows file time (100-nanosecond intervals since 1601 UTC) is the Date attribute
        // and part of the name "113.<ticks><versionName>.xml".
        string filetime = DateTime.Now.ToFileTime().ToString();
        string filePathStr = Application.persistentDataPath + "//" + currentName + "." + filetime + SettingParas.versionName + ".xml";

        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", fileName);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", filetime);
        doc.AppendChild(root);

        // Writes one Item per row, in array order; loadFile matches nodes to rows by this same
        // position.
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
        // An empty name means a fresh screen. Dependent rows get their default visibility,
        // including derived-core mode, and no file is read.
        if (fileName == string.Empty)
        {
            dropdown1Changed(0);    //标准-自定义计箍筋面积切换
            dropdown2Changed(0);    //是否有核心区
            dropdown4Changed(0);   //箍筋材料
            dropdown5Changed(0);   //纵筋材料
            dropdown6Changed(0);   //砼材料
            return;
        }
        XmlDocument doc = new XmlDocument();

        // fileName is appended directly, so it must carry its own leading separator.
        string path = Application.persistentDataPath + fileName;

        doc.Load(path);

        XmlNodeList nodes = doc.SelectSingleNode("SaveFile").ChildNodes;

        // Node i fills items[i]; rows beyond the node count keep the values the factory built.
        int c = nodes.Count;
        for (int i = 0; i < c; i++)
        {
            items[i].loadXmlNode(nodes[i]);
        }

        //手动触发隐藏显示变化的元素

        dropdown1Changed(items[4].selectedIndex);   //计算方法
        // Visibility is recomputed from the loaded selections because the listeners are not
        // attached yet when Start calls this method.
        dropdown2Changed(items[13].selectedIndex);   //是否有核心区
        dropdown4Changed(items[19].selectedIndex);   //箍筋材料
        dropdown5Changed(items[21].selectedIndex);   //纵筋材料
        dropdown6Changed(items[23].selectedIndex);   //砼材料

        new AlertContainer("文件已加载成功", false);
    }






    //接口扩大按钮 扩大
    public void extendBtnClicked()
    {
        // Hides the input list and calculate button, shows the large label, then runs the same
        // calculation and summary as calculateBtnClicked.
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



        // The full report separates entries with a blank line and types over two seconds.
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


        // Swapping listeners lets one button toggle the views, so the next click runs
        // shrinkBtnClicked.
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
