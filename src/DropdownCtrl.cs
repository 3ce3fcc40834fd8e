/*
 * Puts help text under each dropdown option. On pointer release it waits 0.1 s, then copies
 * optionsHelpsStr into each option's Label1 text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 帮助dropDown加入帮助文本
/// </summary>
public class DropdownCtrl : MonoBehaviour, IPointerUpHandler
{
    /// <summary>
    /// Dropdown中的帮助文本
    /// <para>{“text”}</para>
    /// </summary>
    public string[] optionsHelpsStr;

    public void OnPointerUp(PointerEventData eventData)
    {
        Invoke("loadHelpStrs", 0.1f);
    }

    private void loadHelpStrs()
    {
        Transform trans = transform.Find("Dropdown List/Viewport/Content");
        if (trans == null)
        {
            return;
        }

        for (int i = 0; i < optionsHelpsStr.Length; i++)
        {
            // Option i is written to child i + 1, which skips the first child of the list content.
            trans.GetChild(i + 1).Find("Label1").GetComponent<Text>().text = optionsHelpsStr[i];
        }
    }
}
