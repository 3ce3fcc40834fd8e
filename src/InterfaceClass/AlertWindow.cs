/*
 * Builds a dialog from a prefab under the Canvas and keeps references to its label, input field
 * and two buttons. A caller constructs it, fills the texts with one setElement variant, optionally
 * enlarges the label, and then attaches actions with addListener1 or addListener2. gameObject
 * becomes null once the window is closed, so callers can test it to see whether the window is
 * still open.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 弹出窗口：由 Prefabs/Others/AlertWindow 实例化到 Canvas 下。
    /// 按钮1 为取消或附加操作，按钮2 为确定或关闭；点击任一按钮先关闭窗口，再执行其监听
    /// </summary>
    public class AlertWindow
    {
        /// <summary>
        /// 窗口物体；关闭后为 null
        /// </summary>
        public GameObject gameObject;

        /// <summary>
        /// These are looked up once, by child path, in the constructor. The prefab must have Label,
        /// Input, Button1 and Button2 (each with a Label child where used) carrying these
        /// components, or the constructor throws a NullReferenceException.
        /// </summary>
        private Text label;
        private InputField input;
        private Button button1;
        private Button button2;
        private Text button1Lb;
        private Text button2Lb;

        /// <summary>
        /// isModal 为 true 时显示遮罩(Mask)，挡住窗口后面的界面
        /// </summary>
        public AlertWindow(bool isModal)
        {
            gameObject = Object.Instantiate(Resources.Load("Prefabs/Others/AlertWindow")) as GameObject;
            gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);

            Transform objTransform = gameObject.transform;
            objTransform.Find("Mask").gameObject.SetActive(isModal);
            label = objTransform.Find("Label").GetComponent<Text>();
            input = objTransform.Find("Input").GetComponent<InputField>();
            button1 = objTransform.Find("Button1").GetComponent<Button>();
            button2 = objTransform.Find("Button2").GetComponent<Button>();
            button1Lb = objTransform.Find("Button1/Label").GetComponent<Text>();
            button2Lb = objTransform.Find("Button2/Label").GetComponent<Text>();

            // 关闭先于调用者添加的监听执行
            button1.onClick.AddListener(destroy2);
            button2.onClick.AddListener(destroy2);
        }

        /// <summary>
        /// 提示文字，按钮1 取消，按钮2 确定
        /// </summary>
        public void setElement(string text)
        {
            label.text = text;
            button1Lb.text = "取消";
            button2Lb.text = "确定";
        }

        /// <summary>
        /// 提示文字，按钮1 显示 caption(执行操作)，按钮2 关闭
        /// </summary>
        public void setElement(string text, string caption)
        {
            label.text = text;
            button1Lb.text = caption;
            button2Lb.text = "关闭";
        }

        /// <summary>
        /// 提示文字并显示输入框，按钮1 取消，按钮2 确定；defaultText 为 null 时输入框保持为空
        /// </summary>
        public void setElementAndAddInput(string text, string inputType, string defaultText)
        {
            label.text = text;
            input.gameObject.SetActive(true);
            // The raw inputType string is passed on. The input field is activated only here, so
            // the other setElement variants leave it as the prefab has it.
            StaticFunctions.setInputType(input, inputType);
            if (defaultText != null)
            {
                input.text = defaultText;
            }
            button1Lb.text = "取消";
            button2Lb.text = "确定";
        }

        /// <summary>
        /// 提示文字使用大号字体
        /// </summary>
        public void setLabelBigSize()
        {
            // Setting resizeTextMaxSize as well lets best-fit text, if the label uses it, grow to
            // the same 50.
            label.fontSize = 50;
            label.resizeTextMaxSize = 50;
        }

        public void addListener1(UnityAction unityAction)
        {
            button1.onClick.AddListener(unityAction);
        }

        public void addListener2(UnityAction unityAction)
        {
            button2.onClick.AddListener(unityAction);
        }

        /// <summary>
        /// 关闭并销毁窗口；窗口已关闭时什么也不做
        /// </summary>
        public void destroy2()
        {
            // The null check means destroy2 can run again, from a caller or the other button,
            // without destroying twice.
            if (gameObject != null)
            {
                Object.Destroy(gameObject);
                gameObject = null;
            }
        }
    }
}
