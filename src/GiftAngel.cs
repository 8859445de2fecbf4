/*
 * Tapping the angel sends NOTIFY_GETREWARD with no body and then deactivates the angel, so one
 * appearance pays once.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.EventSystems;

public class GiftAngel : MonoBehaviour ,IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        GetReward();
    }


    public void GetReward()
    {
        MiningUncleFacade.Instance.SendNotification(GameDefines.NOTIFY_GETREWARD);

        CloseAngel();
    }

    public void CloseAngel()
    {
        gameObject.SetActive(false);


    }
}
