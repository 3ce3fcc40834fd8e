/*
 * Drives an input screen for a shear beam design. Start locates the UI under Canvas/MainContainer,
 * builds the input items and the settings pop-up from the XML definition named by currentName,
 * restores a saved file or the defaults, and then attaches listeners. calculateBtnClicked and
 * extendBtnClicked both read the items through calculate into a BeamShearDesign, run its
 * calculation and type the results into labels. The mode field and the extend button's swapped
 * listener move the screen between input and enlarged-result states, and returnBtnClicked uses
 * mode to choose between leaving the scene and shrinking. saveFile and loadFile keep the items as
 * XML, in item order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InterfaceClass;
using Algorithm;
using DG.Tweening;
using System.Xml;
using System.Text;

public class GameManager122 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IExtendCtrl{
	/// <summary>
	/// Input controls in the order the XML definition creates them. Every method here reaches them
	/// by fixed index, and saved files map child node i to items[i], so reordering the definition
	/// breaks both.
	/// </summary>
	GameItem[] items;
	PopContainerItem[] popItems;

	//采用接口实现参数的传递
	private string currentName;//当前是哪一个文件进入
	/// <summary>
	/// InputData while editing and BigResultOutput while the enlarged result shows;
	/// returnBtnClicked branches on it.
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
	/// <summary>
	/// saveFile writes this value, along with spriteStr, as attributes of the saved root element.
	/// </summary>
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
		Umeng.Analytics.Event("纯剪梁配箍筋");
		currentName = "122";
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

		// currentName serves both as the definition path under Xmls and as the prefix of saved
		// file names.
		items = GameSceneFactory.createGameScene (@"Xmls/" + currentName);		//关键字: 以后的修改都是在这里添加文件即可

		// Runs before the dropdown listeners below are attached, so loadFile must set field
		// visibility itself.
		loadFile (SettingParas.fileName);

		// Indices 5, 14 and 16 are the load type, stirrup type and cover dropdowns; each handler
		// shows or hides the follow-up input it governs.
		items [5].addListener (dropdown1Changed);
		items [14].addListener(dropdown3Changed);
		items [16].addListener (dropdown4Changed);

		extendBtn.onClick.AddListener (extendBtnClicked);


		//POPCONTAINER设置
		popItems = PopContainerFactory.createPopItems (@"Xmls/" + currentName);
		// The pop-up's first element mirrors the unit toggle and its second the decimal places,
		// both seeded from the stored settings.
		popItems [0].setElement (SettingParas.isShowUnit);
		popItems [0].addListener (settingsToggles1Changed);
		popItems [1].setElement (SettingParas.Decimal + "");
		popItems [1].addListener (settingsInputEnded);

	}

	//返回按钮
	public void returnBtnClicked(){
		// On the input screen the back button leaves for MainScene; on the enlarged result it only
		// returns to input.
		if (mode == SceneMode.InputData) {
			SceneManager.LoadScene("MainScene");
		} else {
			//此时在计算结果界面点击
			shrinkBtnClicked();
		}
	}

	//使用说明
	public void setInstructElements(){
	}

	//计算
	public void calculateBtnClicked(){
		bool isCorrect = true;
		// calculate reports unparseable fields through isCorrect. A failed TryParse writes 0, so
		// after the alert the computation still runs with those zeros.
		BasicClass cls = calculate (out isCorrect);
		if (isCorrect == false) {
			new AlertContainer ("有数据格式错误\n自动处理为正常值", true);
		}
		cls.calculation ();
		string[] returnStrs = cls.simpleResultOutput ();
		// Joins the short result lines with single newlines, so lines A and B become A, newline,
		// B; an empty array gives an empty string.
		StringBuilder sb = new StringBuilder (100);
		for(int i = 0;i < returnStrs.Length;i++){
			if (i != 0) {
				sb.Append ("\n");
			}
			sb.Append (returnStrs[i]);
		}
		// Clearing the label first makes DOText type the new text in from nothing over 1 second,
		// with rich text enabled.
		resultLb.text = string.Empty;
		resultLb.DOText (sb.ToString (), 1, true);
	}

	//将控件的值计算并返回
	private BasicClass calculate(out bool isCorrect){
		isCorrect = true;
		BeamShearDesign cls = new BeamShearDesign ();
		// Item 1 is the safety factor and item 4 the shear force V; each failed parse leaves its
		// field at 0 and clears isCorrect.
		if (!double.TryParse (items [1].value, out cls.safetyFactor)) {
			isCorrect = false;
		}
		if (!double.TryParse (items [4].value, out cls.V)) {
			isCorrect = false;
		}
		// The dropdown index is cast straight to LoadType, so the dropdown order must match that
		// enum.
		cls.loadJudge = (BeamShearDesign.LoadType)items [5].selectedIndex;
		// av is read only for load type index 0, the same case in which dropdown1Changed shows
		// items[6]; otherwise av is left untouched.
		if (items[5].selectedIndex == 0 && !double.TryParse (items [6].value, out cls.av)) {
			isCorrect = false;
		}
		if (!double.TryParse (items [9].value, out cls.b)) {
			isCorrect = false;
		}
		if (!double.TryParse (items [10].value, out cls.h)) {
			isCorrect = false;
		}
		cls.setConcreteParameter = MaterialClass.getConcreteType (items [13].selectedIndex);
		cls.setStirrupParameter = MaterialClass.getBarType (items [14].selectedIndex);
		// Custom is detected by the option text, not the index; the typed fyv is parsed after the
		// preset is applied.
		if (items [14].value == "自定义" && !double.TryParse (items [15].value, out cls.fyv)) {
			isCorrect = false;
		}
		// Cover a starts from the preset for the selected index. When custom is chosen, items[17]
		// replaces it, and a failed parse leaves it at 0.
		cls.a = MaterialClass.getCInBeams (items [16].selectedIndex);
		if (items [16].value == "自定义" && !double.TryParse (items [17].value, out cls.a)) {
			isCorrect = false;
		}
		return cls;

	}



	//***********************各个事件响应***********************
	//1.荷载类型响应
	public void dropdown1Changed(int value){
		// Load type index 0 shows the av input; every other index hides it.
		if (value == 0)
			items [6].setActive (true);
		else
			items [6].setActive (false);
	}
	//2.箍筋类型响应
	public void dropdown3Changed(int value){
		// Stirrup index 4 reveals the custom strength field items[15].
		if (value == 4)
			items [15].setActive (true);
		else
			items [15].setActive (false);
	}
	//3.保护层厚度
	public void dropdown4Changed(int value){
		// Cover index 5 reveals the custom cover field items[17].
		if (value == 5)
			items [17].setActive (true);
		else
			items [17].setActive (false);
	}




	//***********************SettingPanel***********************
	//设置控制是否显示单位
	private void settingsToggles1Changed(bool value){
		// Stores the choice globally, then shows or hides the unit label on every input item.
		SettingParas.isShowUnit = value;
		foreach (GameItem item in items) {
			item.setUnitLbActive (value);
		}
		new AlertContainer ("参数设置成功",false);
	}

	//控制计算结果输出的小数位数
	private void settingsInputEnded(string valueStr){
		int value = 0;
		// Text that is not an integer is ignored with no alert. An integer outside 0 to 10, such
		// as 12, is rejected and the field is reset to the stored value.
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

		// ToFileTime gives the current time in 100-nanosecond ticks. The value is used both in the
		// name and as the Date attribute, so saves at different moments create new files instead
		// of overwriting.
		string fileTimeStr = DateTime.Now.ToFileTime ().ToString ();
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
			XmlElement ele = doc.CreateElement (@"Item");
			saveFile.AppendChild (item.saveXmlElement (ele));
		}
		doc.Save (filePath);
	}

	//加载保存的数据 3个方法同时完成
	public void loadFile(string fileName){
		// An empty name means a fresh screen, so only visibility is set. Load type counts as index
		// 1, so av starts hidden.
		if (fileName == string.Empty) {
			//加载默认参数
			dropdown1Changed(1);
			dropdown3Changed(0);
			dropdown4Changed(0);
			return;
		}
		XmlDocument doc = new XmlDocument ();
		// A null resolver stops the loader from fetching external resources the file refers to.
		doc.XmlResolver = null;
		// fileName is appended with no separator, so it must already begin with one.
		string filePath = Application.persistentDataPath + fileName;
		doc.Load (filePath);
		//读根节点
		XmlNode root = doc.SelectSingleNode ("SaveFile");
		//子节点
		XmlNodeList childNodes = root.ChildNodes;
		int count = childNodes.Count;
		// Child i restores items[i]. The loop runs over the file's node count, so the file must
		// not hold more nodes than there are items.
		for(int i = 0;i < count;i++){
			items[i].loadXmlNode(childNodes[i]);
		}
		// Visibility is reapplied from the restored selections because the listeners are not
		// attached yet when Start calls this.
		dropdown1Changed(items[5].selectedIndex);
		dropdown3Changed(items[14].selectedIndex);
		dropdown4Changed(items[16].selectedIndex);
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
		// Hides the input list and calculate button and shows the large label, then recomputes so
		// both labels reflect the current inputs.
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

		// The detailed output puts a blank line between entries and types in over 2 seconds.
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
		// Swapping the listener makes the same button shrink on its next click; removing first
		// keeps only one handler attached.
		extendBtn.onClick.RemoveListener (extendBtnClicked);
		extendBtn.onClick.AddListener (shrinkBtnClicked);
	}
	/// <summary>
	/// Restores the input layout and icon, leaves the text of both result labels as it is, and
	/// hands the button back to extendBtnClicked.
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
		extendBtn.onClick.RemoveListener (shrinkBtnClicked);
		extendBtn.onClick.AddListener (extendBtnClicked);
	}
}
