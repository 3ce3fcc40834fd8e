/*
 * Drives the input screen for a torsion beam design. Start builds the items and the settings
 * pop-up from the XML definition named by currentName, loads a saved file or the defaults, and
 * then attaches listeners. calculate gathers the items into a BeamTwistDesign, and
 * calculateBtnClicked and extendBtnClicked run it and type the summary and detailed results into
 * labels. Dropdown handlers reveal custom-value fields, while end-of-edit handlers keep the
 * stirrup core size in step with b and h or warn about values outside their usual range. The mode
 * field and the extend button's swapped listener switch between input and enlarged-result states,
 * and saveFile and loadFile keep the items as ordered XML.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InterfaceClass;
using Algorithm;
using DG.Tweening;
using System.Xml;
using System;
using System.Text;

public class GameManager123 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IExtendCtrl {
	/// <summary>
	/// Input controls addressed by fixed index throughout, and matched to saved child nodes by
	/// position, so their definition order must not change.
	/// </summary>
	GameItem[] items;
	PopContainerItem[] popItems;

	//采用接口实现参数的传递
	private string currentName;//当前是哪一个文件进入
	/// <summary>
	/// Chooses what the back button does: InputData leaves the scene, and any other value shrinks
	/// the result view.
	/// </summary>
	private SceneMode m_mode;
	public SceneMode mode{
		get{return m_mode;}
		set{m_mode = value;}
	}

	//扩展结果栏
	private Button extendBtn;
	private Image extendBtnImage;
	/// <summary>
	/// Index 0 is the extend icon and index 1 the shrink icon.
	/// </summary>
	private Sprite[] sprites;
	private GameObject scrollRect;
	private GameObject calculateBtn;
	private Text resultLb;
	private Text bigResultLb;

	//分享所需参数
	private string m_typeStr;
	public string typeStr{
		get{return m_typeStr;}
		set{m_typeStr = value;}
	}
	private string m_spriteStr;
	public string spriteStr{
		get{return m_spriteStr;}
		set{m_spriteStr = value;}
	}


	// Use this for initialization
	void Start () {
		Umeng.Analytics.Event("纯扭梁配筋");
		currentName = "123";
		Transform mainContainer = GameObject.Find ("Canvas/MainContainer").transform;
		scrollRect = mainContainer.Find ("ScrollRect").gameObject;
		calculateBtn = mainContainer.Find ("CalculateBtn").gameObject;
		resultLb = mainContainer.Find ("BottomContainer/Label1").GetComponent<Text> ();
		bigResultLb = mainContainer.Find ("BigRersultLb").GetComponent<Text> ();
		sprites = new Sprite[2];
		sprites [0] = StaticFunctions.getSpriteInResources (@"Pics/UIPics/ExtendBtnImage");
		sprites [1] = StaticFunctions.getSpriteInResources (@"Pics/UIPics/ShrinkBtnImage");
		extendBtn = mainContainer.Find ("BottomContainer/Button").GetComponent<Button> ();
		extendBtnImage = mainContainer.Find ("BottomContainer/Button/Image").GetComponent<Image> ();
		// currentName names both the definition under Xmls and the prefix of saved files.
		items = GameSceneFactory.createGameScene (@"Xmls/" + currentName);		//关键字: 以后的修改都是在这里添加文件即可
		// Applied to item 4, the torque input, before any file is loaded.
		items [4].setElementSpecialSize ();

		// Runs before the listeners below are attached, so loadFile sets visibility explicitly.
		loadFile (SettingParas.fileName);

		// Dropdowns: 10 selects derived or typed core size, 16 stirrup type, 18 longitudinal bar
		// type and 20 cover.
		items [10].addListener (dropdown1Changed);
		items [16].addListener(dropdown3Changed);
		items [18].addListener (dropdown4Changed);
		items[20].addListener(dropdown5Changed);

		// Edits to b (items[8]) and h (items[9]) refresh the derived core. Edits to the core
		// inputs items[11] and items[12] are checked against b and h, and items[24] holds ξ.
		items [8].addListener (items9Ended);
		items [9].addListener (items10Ended);
		items [11].addListener (items12Ended);
		items [12].addListener (items13Ended);
		items[24].addListener(items25Ended);

		extendBtn.onClick.AddListener (extendBtnClicked);

		//POPCONTAINER设置
		popItems = PopContainerFactory.createPopItems (@"Xmls/" + currentName);
		popItems [0].setElement (SettingParas.isShowUnit);
		popItems [0].addListener (settingsToggles1Changed);
		popItems [1].setElement (SettingParas.Decimal + "");
		popItems [1].addListener (settingsInputEnded);
	}

	//返回按钮
	public void returnBtnClicked(){
		if (mode == SceneMode.InputData) {			//若为输入模式则返回主界面
			SceneManager.LoadScene("MainScene");
		} else {									//若为输出模式则返回输入模式
			shrinkBtnClicked();
		}
	}

	//使用说明
	public void setInstructElements(){

	}

	//计算
	public void calculateBtnClicked(){
		bool isCorrect = true;
		// Unparseable fields clear isCorrect and are computed as 0, since a failed TryParse writes
		// 0.
		BasicClass cls = calculate (out isCorrect);
		if (isCorrect == false) {
			new AlertContainer ("有数据格式错误\n自动处理为正常值", true);
		}
		cls.calculation ();
		string[] returnStrs = cls.simpleResultOutput ();
		StringBuilder sb = new StringBuilder (100);
		// Joins the short result lines with single newlines; an empty array yields an empty label.
		for(int i = 0;i < returnStrs.Length;i++){
			if (i != 0) {
				sb.Append ("\n");
			}
			sb.Append (returnStrs[i]);
		}
		// Clearing first lets DOText type the whole text in over 1 second.
		resultLb.text = string.Empty;
		resultLb.DOText (sb.ToString (), 1, true);
	}

	//将控件的值计算并返回
	private BasicClass calculate(out bool isCorrect){
		isCorrect = true;
		BeamTwistDesign cls = new BeamTwistDesign ();
		if (!double.TryParse (items [1].value, out cls.safetyFactor)) {
			isCorrect = false;
		}											//设计安全系数
		if (!double.TryParse (items [4].value, out cls.T)) {
			isCorrect = false;
		}											//扭矩
		// Item 7 is the number of stirrup legs, parsed as a double.
		if (!double.TryParse (items [7].value, out cls.n)) {
			isCorrect = false;
		}											//箍筋肢数
		if (!double.TryParse (items [8].value, out cls.b)) {
			isCorrect = false;
		}											//矩形截面宽度
		if (!double.TryParse (items [9].value, out cls.h)) {
			isCorrect = false;
		}											//矩形截面高度
		// Index 0 derives the core from the section, so b = 300 and h = 600 give bcor = 250 and
		// hcor = 550. Any other index reads items[11] and items[12] as typed.
		if (items [10].selectedIndex == 0) {
			cls.bcor = cls.b - 50;
			cls.hcor = cls.h - 50;
		} else {
			if (!double.TryParse (items [11].value, out cls.bcor)) {
				isCorrect = false;
			}
			if (!double.TryParse (items [12].value, out cls.hcor)) {
				isCorrect = false;
			}
		}											//箍筋外边线截面
		cls.setConcreteParameter = MaterialClass.getConcreteType (items [15].selectedIndex);
		cls.setStirrupParameter = MaterialClass.getBarType (items [16].selectedIndex);
		// Custom is detected by option text; the typed fyv is parsed after the stirrup preset is
		// applied.
		if (items [16].value == "自定义" && !double.TryParse (items [17].value, out cls.fyv)) {
			isCorrect = false;
		}
		// Longitudinal bars follow the same preset-then-custom pattern, using items[18] and
		// items[19] for fy.
		cls.setLongitudinalBarParameter = MaterialClass.getBarType (items [18].selectedIndex);
		if (items [18].value == "自定义" && !double.TryParse (items [19].value, out cls.fy)) {
			isCorrect = false;
		}
		// Cover a starts from the preset; if custom is chosen, items[21] replaces it, and a failed
		// parse leaves it at 0.
		cls.a = MaterialClass.getCInBeams (items [20].selectedIndex);
		if (items [20].value == "自定义" && !double.TryParse (items [21].value, out cls.a)) {
			isCorrect = false;
		}
		// ξ is not range-checked here; only items25Ended warns about it.
		if (!double.TryParse (items [24].value, out cls.xi)) {
			isCorrect = false;
		}										//抗扭纵筋与箍筋的配置夹角
		return cls;
	}



	//***********************各个事件响应***********************
	//1.截面类型是否自定义
	public void dropdown1Changed(int value){
		// Index 1 shows both core inputs. Index 0 hides them because calculate derives the core
		// from b and h.
		if (value == 1) {
			items [11].setActive (true);
			items [12].setActive (true);
		} else {
			items [11].setActive (false);
			items [12].setActive (false);
		}
	} 											
	//2.是否自定义箍筋类型
	public void dropdown3Changed(int value){
		// Stirrup index 4 reveals the custom strength field items[17].
		if (value == 4) 
			items [17].setActive (true);
		else
			items [17].setActive (false);
	}
	//3.是否自定义纵筋类型
	public void dropdown4Changed(int value){
		// Longitudinal bar index 4 reveals the custom strength field items[19].
		if (value == 4) 
			items [19].setActive (true);
		else
			items [19].setActive (false);
	}
	//4.是否自定义保护层厚度
	public void dropdown5Changed(int value){
		// Cover index 5 reveals the custom cover field items[21].
		if (value == 5)
			items [21].setActive (true);
		else
			items [21].setActive (false);
	}

	/// <summary>
	/// Listens on items[8] (b). In derived mode it writes the derived width into the hidden
	/// items[11], so b = 300 writes 250, matching calculate's b - 50.
	/// </summary>
	private void items9Ended(string valueStr){
		double value = 500;
		Double.TryParse (valueStr, out value);
		if (items [10].selectedIndex == 0) {
			items [11].value = string.Empty + (value - 50);
		}
	}
	/// <summary>
	/// Listens on items[9] (h) and, in derived mode, writes h - 50 into items[12], so h = 600
	/// writes 550.
	/// </summary>
	private void items10Ended(string valueStr){
		double value = 250;
		Double.TryParse (valueStr, out value);
		if (items [10].selectedIndex == 0) {
			items [12].value = string.Empty + (value - 50);
		}
	}
	/// <summary>
	/// Listens on items[11] and warns when bcor exceeds b from items[8]. Equal values pass, and
	/// text that fails to parse counts as 0 on either side.
	/// </summary>
	private void items12Ended(string valueStr){
		double b = 0;
		Double.TryParse (items [8].value, out b);
		double value = 0;
		Double.TryParse (valueStr, out value);
		// The check only warns; the value is kept.
		if (value > b) {
			new AlertContainer ("输入有误\nbcor应比截面宽度b小", true);
		}
	}
	/// <summary>
	/// Same check for hcor in items[12] against h in items[9]; an empty h reads as 0, so any
	/// positive hcor warns.
	/// </summary>
	private void items13Ended(string valueStr){
		double h = 0;
		Double.TryParse (items [9].value, out h);
		double value = 0;
		Double.TryParse (valueStr, out value);
		if (value > h) {
			new AlertContainer ("输入有误\nhcor应比截面高度h小", true);
		}
	}
	/// <summary>
	/// Warns when ξ falls outside 1.0 to 1.3, for example 0.9 or 1.5; both bounds pass and the
	/// value is kept.
	/// </summary>
	private void items25Ended(string valueStr){
		double value = 0;
		Double.TryParse (valueStr, out value);
		if (value < 1.0 || value > 1.3) {
			new AlertContainer ("输入有误\nξ的大小一般在1~1.3之间", true);
		}
	}



	//***********************SettingPanel***********************
	//设置控制是否显示单位
	private void settingsToggles1Changed(bool value){
		// Stores the choice globally, then toggles the unit label on every input item.
		SettingParas.isShowUnit = value;
		foreach (GameItem item in items) {
			item.setUnitLbActive (value);
		}
		new AlertContainer ("参数设置成功",false);
	}
	//控制计算结果输出的小数位数
	private void settingsInputEnded(string valueStr){
		int value = 0;
		// Non-integer text is ignored silently. An integer outside 0 to 10 is refused and the
		// field is reset to the stored value.
		if (int.TryParse (valueStr, out value)) {
			if (value >= 0 && value <= 10) {
				SettingParas.Decimal = value;
				new AlertContainer ("参数设置成功",false);
			} else {
				new AlertContainer ("小数位限制在0~10",true);
				popItems [1].setElement (string.Empty + SettingParas.Decimal);
			}
		}
	}





	//***********************沿用之前的存储算法***********************
	//存储输入的数据	主要针对计算模型(接口2) 	输入文件名(接口1) + 读取其他参数(接口4)
	public void saveFile(string fileName){
		//创建xml文件
		XmlDocument doc = new XmlDocument ();

		// Tick-based time, used both in the file name and as the Date attribute, so each save
		// moment gets its own file.
		string fileTimeStr = DateTime.Now.ToFileTime ().ToString ();
		// Builds persistentDataPath, two slashes, 123, a dot, the ticks, versionName, then the
		// .xml extension.
		string filePath = Application.persistentDataPath + @"//" + currentName + @"." + fileTimeStr + SettingParas.versionName + @".xml";
		//创建根节点
		XmlElement saveFile = doc.CreateElement (@"SaveFile");
		saveFile.SetAttribute (@"FileName", fileName);
		saveFile.SetAttribute (@"Type", currentName);
		saveFile.SetAttribute (@"TypeStr", m_typeStr);
		saveFile.SetAttribute (@"SpriteStr", m_spriteStr);
		saveFile.SetAttribute (@"Date",fileTimeStr);
		doc.AppendChild (saveFile);

		//子节点
		foreach (GameItem item in items) {
			// One Item per input in items order, which loadFile depends on.
			XmlElement ele = doc.CreateElement (@"Item");
			saveFile.AppendChild (item.saveXmlElement (ele));
		}
		doc.Save (filePath);
	}

	//加载保存的数据 3个方法同时完成
	public void loadFile(string fileName){
		// Fresh screen: core derived (index 0), so the core, custom strength and custom cover
		// inputs all start hidden.
		if (fileName == string.Empty) {
			//加载默认参数
			dropdown1Changed(0);
			dropdown3Changed(0);
			dropdown4Changed(0);
			dropdown5Changed(0);
			return;
		}
		XmlDocument doc = new XmlDocument ();
		// A null resolver keeps the loader from fetching external resources the file refers to.
		doc.XmlResolver = null;
		// No separator is inserted, so fileName must carry its own leading one.
		string filePath = Application.persistentDataPath + fileName;
		doc.Load (filePath);
		//读根节点
		XmlNode root = doc.SelectSingleNode ("SaveFile");
		//子节点
		XmlNodeList childNodes = root.ChildNodes;
		int count = childNodes.Count;
		// Child i restores items[i]; the file must not have more nodes than there are items.
		for(int i = 0;i < count;i++){
			items[i].loadXmlNode(childNodes[i]);
		}
		// Reapplies visibility from the restored selections because no listener is attached yet
		// during Start.
		dropdown1Changed(items[10].selectedIndex);
		dropdown3Changed(items[16].selectedIndex);
		dropdown4Changed(items[18].selectedIndex);
		dropdown5Changed(items[20].selectedIndex);

		new AlertContainer ("文件已加载成功",false);
	}





	//***********************扩展结果栏***********************
	public void extendBtnClicked(){
		//1.本身尺寸的控制
		mode = SceneMode.BigResultOutput;
		//2.按扭图片的控制
		extendBtnImage.sprite = sprites[1];
		//3.子控件的控制
		scrollRect.SetActive(false);
		// Switches to the large result layout, then recomputes so both labels match the current
		// inputs.
		calculateBtn.SetActive(false);
		bigResultLb.gameObject.SetActive (true);
		//4.计算结果界面控制
		bool isCorrect = true;
		BasicClass cls = calculate (out isCorrect);
		if (isCorrect == false) {
			new AlertContainer ("有数据格式错误\n自动处理为正常值", true);
		}
		cls.calculation ();
		string[] returnStrs = cls.simpleResultOutput ();
		StringBuilder sb = new StringBuilder (100);
		for(int i = 0;i < returnStrs.Length;i++){
			if (i != 0) {
				sb.Append ("\n");
			}
			sb.Append (returnStrs[i]);
		}
		resultLb.text = string.Empty;
		resultLb.DOText (sb.ToString (), 1, true);

		// Detailed entries are separated by blank lines and typed in over 2 seconds.
		returnStrs = cls.resultOutput();
		sb = new StringBuilder (100);
		for(int i = 0;i < returnStrs.Length;i++){
			if (i != 0) {
				sb.Append ("\n\n");
			}
			sb.Append (returnStrs[i]);
		}
		bigResultLb.text = string.Empty;
		bigResultLb.DOText (sb.ToString (), 2, true);
		// The button now shrinks on its next click; removing first avoids running both handlers.
		extendBtn.onClick.RemoveListener (extendBtnClicked);
		extendBtn.onClick.AddListener (shrinkBtnClicked);
	}
	/// <summary>
	/// Returns to the input layout and extend icon without clearing the result text.
	/// </summary>
	public void shrinkBtnClicked(){
		//1.本身尺寸的控制
		mode = SceneMode.InputData;
		//2.按扭图片的控制
		extendBtnImage.sprite = sprites[0];
		//3.子控件的控制
		scrollRect.SetActive(true);
		calculateBtn.SetActive(true);
		bigResultLb.gameObject.SetActive (false);
		// Hands the button back to extendBtnClicked so the next click recomputes and enlarges
		// again.
		extendBtn.onClick.RemoveListener (shrinkBtnClicked);
		extendBtn.onClick.AddListener (extendBtnClicked);
	}
}
