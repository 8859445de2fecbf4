/*
 * Gold pickup effect: Play sounds the gather effect, and DeleteGameObject moves the whole
 * collected amount into money, shows a tip and destroys the parent object.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{
    public void CloseGold()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        AudioController.Instance.PlaySound(AudioType.Gather);   
    }

    public void DeleteGameObject()
    {
        // The amount is read once, so the subtraction, the addition and the tip all use the same
        // value.
        Number count = GamePlayerDataModel.Instance.MoneyCollection;

        GameManager.Instance.Mediator.UpdateMoneyCollection(count, OperationMode.Subtract);

        GameManager.Instance.Mediator.UpdateMoney(count, OperationMode.Add);

        MiningUncleFacade.Instance.SendNotification(GameDefines.NOTIFY_SHOWTIPS, string.Format(LanguageManager.Instance[26], count));

        Destroy(transform.parent.gameObject);
    }
}
