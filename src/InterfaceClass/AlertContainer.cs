/*
 * Shows a short-lived message. The constructor instantiates the prefab under the Canvas found by
 * name and puts the text into its Label, wrapped by SettingParas.alertStr when isAlert is set. It
 * then has LabelCtrl invoked after SettingParas.fadeTime seconds and destroys the object one
 * second after that, so callers need nothing beyond the constructor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 短暂提示：由 Prefabs/Others/AlertContainer 实例化到 Canvas 下，
    /// 显示 SettingParas.fadeTime 秒后淡出并自行销毁
    /// </summary>
    public class AlertContainer
    {
        public GameObject gameObject;

        /// <summary>
        /// isAlert 为 true 时文字显示为红色警告
        /// </summary>
        public AlertContainer(string text, bool isAlert = false)
        {
            gameObject = Object.Instantiate(Resources.Load("Prefabs/Others/AlertContainer")) as GameObject;
            gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);

            Text label = gameObject.transform.Find("Label").GetComponent<Text>();
            if (isAlert)
            {
                label.text = SettingParas.alertStr(text);
            }
            else
            {
                label.text = text;
            }

            // 淡出动画约 0.8 秒，之后再销毁整个提示
            label.GetComponent<LabelCtrl>().Invoke("playFadeAnimation2", SettingParas.fadeTime);
            Object.Destroy(gameObject, SettingParas.fadeTime + 1f);
        }
    }
}
