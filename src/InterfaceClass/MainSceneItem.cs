/*
 * Builds the main-menu tiles. The node constructor gets a new tile object from MainManager, fills
 * both labels from node attributes, plays a delayed flip-in rotation and binds the button to the
 * virtual loadNext. Subclasses choose the sprite and the click action: A descends into the node, B
 * and C open a game scene for a script name, and D opens the data picture scene.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace InterfaceClass
{
    public class MainSceneItem
    {
        #region 变量
        public int ID;
        public GameObject obj;
        public XmlNode node;
        public Image showImage;
        public Text label1;
        public Text label2;
        public Button btn;
        #endregion

        /// <summary>
        /// Wraps an existing tile without setting obj, node, ID or a click handler; only the UI
        /// references are filled.
        /// </summary>
        public MainSceneItem(GameObject obj)
        {
            btn = obj.GetComponent<Button>();
            showImage = obj.transform.Find("Image").GetComponent<Image>();
            label1 = obj.transform.Find("Label1").GetComponent<Text>();
            label2 = obj.transform.Find("Label2").GetComponent<Text>();
        }

        public MainSceneItem(XmlNode node, float delayTime)
        {
            this.node = node;
            // Attributes are read by position here. Index 1 must parse as an int, because
            // int.Parse throws otherwise, and indices 2 and 3 supply the two labels.
            ID = int.Parse(node.Attributes[1].Value);
            obj = MainManager.mainManager.addNewItem();
            btn = obj.GetComponent<Button>();
            showImage = obj.transform.Find("Image").GetComponent<Image>();
            label1 = obj.transform.Find("Label1").GetComponent<Text>();
            label2 = obj.transform.Find("Label2").GetComponent<Text>();
            // From with SetRelative starts the tile turned 180 degrees about x and rotates it back
            // over SettingParas.duration, after delayTime.
            obj.transform.DORotate(new Vector3(180, 0, 0), SettingParas.duration).SetRelative().SetDelay(delayTime).From();
            label1.text = node.Attributes[2].Value;
            label2.text = node.Attributes[3].Value;
            // Binding the virtual method means each subclass's override runs on click.
            btn.onClick.AddListener(loadNext);
        }

        public virtual void loadNext()
        {

        }
    }

    public class MainSceneItemA : MainSceneItem
    {
        public MainSceneItemA(XmlNode node, float delayTime) : base(node, delayTime)
        {
            showImage.sprite = MainManager.mainManager.itemAImage;
        }

        public override void loadNext()
        {
            MainManager.mainManager.loadNext(node);
        }
    }

    public class MainSceneItemB : MainSceneItem
    {
        public string scriptName;
        public string sceneName;
        public MainSceneItemB(XmlNode node, float delayTime) : base(node, delayTime)
        {
            // Script is required. Scene is optional and defaults to "GameScene".
            scriptName = node.Attributes["Script"].Value;
            if (node.Attributes["Scene"] != null)
                sceneName = node.Attributes["Scene"].Value;
            else
                sceneName = "GameScene";
            showImage.sprite = MainManager.mainManager.itemBImage;
        }
        public override void loadNext()
        {
            // An empty file name makes the game manager's loadFile apply defaults. Script "212"
            // yields ScriptName "GameManager212".
            SettingParas.fileName = string.Empty;
            GameManagerHelper.ScriptName = "GameManager" + scriptName;
            SceneManager.LoadScene(sceneName);            
        }
    }

    public class MainSceneItemC : MainSceneItem
    {
        public string scriptName;
        public MainSceneItemC(XmlNode node, float delayTime) : base(node, delayTime)
        {
            scriptName = node.Attributes["Script"].Value;
            // Reuses the B sprite and always loads "GameScene", regardless of any Scene attribute.
            showImage.sprite = MainManager.mainManager.itemBImage;
        }
        public override void loadNext()
        {
            SettingParas.fileName = string.Empty;
            GameManagerHelper.ScriptName = "GameManager" + scriptName;
            SceneManager.LoadScene("GameScene");
        }
    }

    public class MainSceneItemD : MainSceneItem
    {
        public string picName;
        public string label;
        public MainSceneItemD(XmlNode node, float delayTime) : base(node, delayTime)
        {
            picName = node.Attributes["Pic"].Value;
            label = node.Attributes["Label1"].Value;
            showImage.sprite = MainManager.mainManager.itemDImage;
        }
        public override void loadNext()
        {
            // Static fields carry the picture and label into the scene being loaded.
            GameManagerHelper2.PicName = picName;
            GameManagerHelper2.LabelName = label;
            SceneManager.LoadScene("GameScene_DataPic");
        }
    }
}
