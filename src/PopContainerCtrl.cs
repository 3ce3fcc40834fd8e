/*
 * Closes the pop-up panel it is attached to when a touch ends outside it. Each frame it checks
 * whether the first touch just ended and raycasts the UI at that point. It hides the object unless
 * some hit carries the "PopContainer" tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PopContainerCtrl : MonoBehaviour
{
    private void Update()
    {
        // Only touch input is checked, so a mouse click never closes the panel.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            if (!isPointerOverShowContainer())
            {
                gameObject.SetActive(false);
            }
        }
    }

    bool isPointerOverShowContainer()
    {
        var eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.GetTouch(0).position;
        List<RaycastResult> candidatesList = new List<RaycastResult>();

        // RaycastAll returns every UI object under the point, not just the top one, so a tagged
        // panel behind other UI still counts as inside.
        EventSystem.current.RaycastAll(eventData, candidatesList);

        if (candidatesList.Count != 0)
        {
            for (int i = 0; i < candidatesList.Count; i++)
            {
                if (candidatesList[i].gameObject.tag == "PopContainer")
                {
                    return true;
                }
            }
        }
        return false;
    }
}
