/*
 * Hosts a scene manager script chosen at runtime. Awake adds the component named by ScriptName and
 * keeps it as the return and auto-save handler. Escape triggers its return action, and pausing the
 * app auto-saves when SettingParas.isAutoSave is on.
 */
using UnityEngine;

/// <summary>
/// 一个GameManager的帮助类, 用于辅助完成共性功能
/// </summary>
public class GameManagerHelper : MonoBehaviour
{
    /// <summary>
    /// GameManager的类名
    /// </summary>
    public static string ScriptName = string.Empty;

    /// <summary>
    /// 对应GameManager的帮助文档的url地址
    /// </summary>
    public static string HelpUrl = string.Empty;

    private InterfaceClass.IAutoSaveCtrl autoSaveCtrl;
    private InterfaceClass.IReturnCtrl returnCtrl;

    private void Awake()
    {
        // ScriptName must name a type before this object wakes.
        Component script = gameObject.AddComponent(System.Type.GetType(ScriptName));
        // The as casts leave either field null when the script lacks that interface, and the null
        // checks below then skip it.
        autoSaveCtrl = script as InterfaceClass.IAutoSaveCtrl;
        returnCtrl = script as InterfaceClass.IReturnCtrl;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (returnCtrl != null)
            {
                returnCtrl.returnBtnClicked();
            }
        }
    }

    /// <summary>
    /// 自动保存
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            if (autoSaveCtrl != null)
            {
                if (InterfaceClass.SettingParas.isAutoSave)
                {
                    autoSaveCtrl.autoSaveFile();
                }
            }
        }
    }
}
