/*
 * Each time this object is enabled, shows its link button only if GameManagerHelper.HelpUrl is
 * set, and makes it log an analytics event and open that URL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HelpImageCtrl : MonoBehaviour
{

    Button urlBtn;
    void OnEnable()
    {
        urlBtn = transform.Find("UrlBtn").GetComponent<Button>();
        if (GameManagerHelper.HelpUrl == string.Empty)
        {
            urlBtn.gameObject.SetActive(false);
        }
        else
        {
            urlBtn.gameObject.SetActive(true);
            // Clearing first stops repeated enables from stacking duplicate handlers.
            urlBtn.onClick.RemoveAllListeners();
            urlBtn.onClick.AddListener(() =>
            {
                Umeng.Analytics.Event("HelpInstruction");
                Application.OpenURL(GameManagerHelper.HelpUrl);
            });
        }
    }
}
