/*
 * Blinks a Text label four times with DOTween and then resets it. One variant clears the parent
 * InputField and greys the label; the other clears the label itself and turns it black.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用于控制label的淡入或淡出
/// </summary>
public class LabelCtrl : MonoBehaviour
{
    public void playFadeAnimation()
    {
        // Each loop fades alpha from its current value to 0 over 0.2 s and restarts, so the four
        // loops take about 0.8 s before the completion callback runs.
        GetComponent<Text>().
            DOFade(0.0f, 0.2f).
            SetLoops(4).
            SetEase(Ease.Linear).
            OnComplete(setTextNull);
    }

    void setTextNull()
    {
        transform.parent.GetComponent<InputField>().text = string.Empty;
        // The three-argument Color has alpha 1, which undoes the fade.
        GetComponent<Text>().color = new Color(155 / 255f, 155 / 255f, 155 / 255f);
    }

    public void playFadeAnimation2()
    {
        GetComponent<Text>().
            DOFade(0.0f, 0.2f).
            SetLoops(4).
            SetEase(Ease.Linear).
            OnComplete(setTextNull2);
    }
    void setTextNull2()
    {
        GetComponent<Text>().text = string.Empty;
        GetComponent<Text>().color = Color.black;
    }
}
