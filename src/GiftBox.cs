/*
 * Pressing a gift box fills its grid with a random low-level shovel, unlocks the grid for pressing
 * and dragging, clears its gift flag and hides the box.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GiftBox : MonoBehaviour, IPointerDownHandler
{
    public ShovelGrid grid;

    public void OnPointerDown(PointerEventData eventData)
    {
        CreateShovel();
    }

    private void CreateShovel()
    {
        AudioController.Instance.PlaySound(AudioType.Put);

        GamePlayerDataModel model = GamePlayerDataModel.Instance;

        int maxLevel = model.MaxShovelLevel > 3 ? model.MaxShovelLevel : 3;

        // The upper bound is exclusive, so with MaxShovelLevel 10 this yields 1 to 5; the next
        // line turns 1 and 2 into 1, which leaves index 1, 3, 4 or 5.
        int index = Random.Range(1, maxLevel - 4);

        index = (index - 2) < 1 ? 1 : index;

        grid.Container.SetData(DataManager.ShovelDatas[index - 1]);

        grid.InitState();

        grid.ShowIconAnim();

        grid.CannotDrag = false;

        grid.CannotPress = false;

        grid.HasGift = false;

        CloseBox();
    }

    public void CloseBox()
    {
        gameObject.SetActive(false);
    }
}
