/*
 * Shows a data picture page. Awake loads the sprite at "Pics/DataPics/" + PicName and sizes the
 * image to it, then shows LabelName. The return button and Escape both load MainScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameManagerHelper2 : MonoBehaviour, InterfaceClass.IReturnCtrl
{
    public Text logoLb;
    public Button returnBtn;
    public Image image;

    /// <summary>
    /// PicName and LabelName must be set before this scene wakes, because Awake reads them only
    /// once.
    /// </summary>
    public static string PicName = string.Empty;
    public static string LabelName = string.Empty;

    private void Awake()
    {
        image.sprite = InterfaceClass.StaticFunctions.getSpriteInResources("Pics/DataPics/" + PicName);
        image.SetNativeSize();

        logoLb.text = LabelName;

        returnBtn.onClick.AddListener(returnBtnClicked);
    }

    private void Start()
    {
        Umeng.Analytics.Event("DataPic");
    }

    public void returnBtnClicked()
    {
        SceneManager.LoadScene("MainScene");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            returnBtnClicked();
        }
    }
}
