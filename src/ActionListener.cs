/*
 * Drop, hover and click handler shared by several named UI objects, where the GameObject's name
 * decides how it reacts. OnDrop checks the grid the drag started on and then resets it, sells it
 * or sends it to work, depending on which target it landed on. Selling refunds part of the price
 * and pops a money label, while hover only scales the delete target. Clicking the work target
 * while work is running spawns a floating reward at the tap point that adds to the collection
 * total and then destroys itself.
 */
using DG.Tweening;
using DG.Tweening.Core;

using System.Collections;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActionListener : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{


    void Start()
    {
    }

    /// <summary>
    /// 拖拽目标处理
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrop( PointerEventData eventData )
    {


        //拿到拖拽的物体
        if ( eventData.pointerPress == null )
        {
            return;
        }

        // pointerPress is the object where the press began, so on a drop it is the dragged grid,
        // not this target.
        ShovelGrid pressGrid = eventData.pointerPress.GetComponent< ShovelGrid >();

        // Drops are ignored unless the dragged grid holds a shovel, is not already working, and
        // allows both pressing and dragging.
        if ( pressGrid == null || !pressGrid.Container.HasData || pressGrid.Container.IsWorking || pressGrid.CannotPress || pressGrid.CannotDrag )
        {
            return;
        }

        //开始处理拖拽后的逻辑
        switch ( name )
        {
            // The name picks this listener's role; dropping on the tutorial area, the grid area or
            // the background just returns the grid to its resting state, and names not listed
            // leave the drop unhandled.
            case "TeachListener":
            case "GridContent":
            case "Bg":
                {
                    //初始化拖拽的值
                    eventData.pointerPress.GetComponent< ShovelGrid >().InitState();
                    break;
                }
            case "DeleteListener":
                {
                    Delete( pressGrid );
                    break;
                }
            case "WorkListener":
                {
                    Working( pressGrid );
                    break;
                }
        }
    }



    /// <summary>
    /// 处理开始工作逻辑
    /// </summary>
    /// <param name="grid"></param>
    private void Working( ShovelGrid grid )
    {
        //动画处理
        AnimationController.Instance.SetUncles( grid.Container );
        AudioController.Instance.PlaySound( AudioType.Put );

        if(GamePlayerDataModel.Instance.IsFirstPlay)
        {
            TeachController.Instance.NextStep(TeachType.Normal);
        }

    }

    /// <summary>
    /// 删除事件
    /// </summary>
    /// <param name="grid"></param>
    private void Delete( ShovelGrid grid )
    {
        //音效
        AudioController.Instance.PlaySound( AudioType.Click );

        //显示
        Number money = grid.Container.Data.Price * 0.8f;

        // The refund is 80% of the shovel's price, so a price of 100 gives 80, and it is taken
        // before the container is cleared and the grid reset.
        GameManager.Instance.Mediator.UpdateMoney( money, OperationMode.Add );

        StartCoroutine( ShowMoney( money ) );

        //初始化数据
        grid.Container.Clear();

        //初始化表格
        grid.InitState();
    }

    //显示动画
    IEnumerator ShowMoney( Number count )
    {
        Transform money = transform.Find( "Money" );

        money.GetComponent<Text>().text = count.ToString();

        // ChangeStartValue makes each pop grow from zero scale, and -1 keeps the 0.2 s duration.
        money.DOScale( 1, 0.2f ).ChangeStartValue(Vector3.zero, -1);

        yield return new WaitForSeconds( 0.5f );

        money.DOScale( 0, 0.2f );
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (name == "DeleteListener")
            transform.DOScale(1.3f, 0.1f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (name == "DeleteListener")
            transform.DOScale(1f, 0.1f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking the work target only pays out while WorkCount is non-zero.
        if(name == "WorkListener" && GamePlayerDataModel.Instance.WorkCount != 0)
        {
            GameObject m_Reward = Instantiate(Resources.Load<GameObject>(GameDefines.ITEM_DIRECTORY + "RewardItem"), 
                GameManager.Instance.Mediator.View.RewardContent);


            Vector2 localPointerPos;

            // Converts the screen tap into RewardContent's local space so the reward item appears
            // under the finger.
            RectTransformUtility.ScreenPointToLocalPointInRectangle
            (GameManager.Instance.Mediator.View.RewardContent as RectTransform, eventData.position,
            Camera.main, out localPointerPos);

            m_Reward.transform.localPosition = localPointerPos;

            AudioController.Instance.PlaySound(AudioType.Get);

            StartCoroutine(Reward(m_Reward));

        }

    }


    IEnumerator Reward(GameObject obj)
    {

        Text text = obj.transform.Find("Text").GetComponent<Text>();

        Image icon = obj.transform.Find("Icon").GetComponent<Image>();

        text.DOFade( 1 , 0.1f);
        icon.DOFade( 1, 0.1f);

       // A tap pays 20% of MoneyPerSec, so 50 per second gives 10, and zero is replaced by a fixed
       // minimum so a tap always pays something.
       Number money = GamePlayerDataModel.Instance.MoneyPerSec * 0.2f;

        money = money == Number.Zero ? new Number("1 N") : money;

        text.text = money.ToString();

        // The amount goes into the collection total, not straight into money.
        GameManager.Instance.Mediator.UpdateMoneyCollection(money, OperationMode.Add);

        obj.transform.DOLocalMoveY(obj.transform.localPosition.y + 80, 0.5f);

        // The waits match the tween lengths, so the item rises, then fades over 0.5 s, and is
        // destroyed about a second after it spawns.
        yield return new WaitForSeconds(0.5f);

        text.DOFade(0, 0.5f);

        icon.DOFade(0, 0.5f);

        yield return new WaitForSeconds(0.5f);

        Destroy(obj);
    }




}
