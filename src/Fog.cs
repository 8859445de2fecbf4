/*
 * Handles a fog cover on a grid slot. CreateGrid builds a new empty grid from the Grid1 prefab,
 * appends a shovel container to the player model, links the two both ways and destroys the
 * covering parent. ShowIcon reveals the grid under the fog, sends a one-time level notification
 * and reports shovel levels above the recorded maximum.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.EventSystems;

public class Fog : MonoBehaviour
{
    public bool UpdateLevel;

    public void CreateGrid()
    {
        //创建一个空的grid
        GameObject objGrid = Instantiate(Resources.Load<GameObject>(GameDefines.GRID_DIRECTORY + "Grid1"), GameManager.Instance.GameView.GridContent);

        GamePlayerDataModel.Instance.AddShovel();

        ShovelGrid grid = objGrid.GetComponent<ShovelGrid>();

        // The new container is the last one in shovels because AddShovel has just appended it.
        grid.Container = GamePlayerDataModel.Instance.shovels[GamePlayerDataModel.Instance.shovels.Count - 1];

        GamePlayerDataModel.Instance.shovels[GamePlayerDataModel.Instance.shovels.Count - 1].Grid = grid;

        // The grid starts at zero scale so the tween pops it in after a 0.3 s delay.
        objGrid.transform.localScale = Vector3.zero;

        //动画
        objGrid.transform.DOScale(1, 0.2f).SetDelay(0.3f).SetEase(Ease.OutBack);

        //销毁gift及其遮罩下的所有物体
        Destroy(transform.parent.gameObject);

    }

    /// <summary>
    /// 播放动画并隐藏此物体
    /// </summary>
    public void ShowIcon()
    {

        Transform parent = transform.parent;

        ShovelGrid grid = this.GetComponentInParent<ShovelGrid>();

        //初始化状态
        grid.InitState();
        grid.CannotPress = false;

        //显示呈现
        grid.ShowIconAnim();

        gameObject.SetActive(false);

        if(!GamePlayerDataModel.Instance.IsFirstPlay && UpdateLevel)
        {
            // The level payout is the current level's Increase times one more than the shovel
            // level, so an Increase of 5 and shovel level 2 give 15.
            int money = DataManager.LevelDatas[GamePlayerDataModel.Instance.Level - 1].Increase * (grid.Container.Data.Level + 1);

            MiningUncleFacade.Instance.SendNotification(GameDefines.NOTIFY_UPDATELEVEL, money);

            // The flag is cleared so the level notification is sent at most once per fog.
            UpdateLevel = false;
        }

        ShovelData data = transform.parent.GetComponent<ShovelGrid>().Container.Data;

        // A shovel above the recorded maximum raises MaxShovelLevel by one and is announced.
        if(data.Level > GamePlayerDataModel.Instance.MaxShovelLevel)
        {
            GamePlayerDataModel.Instance.MaxShovelLevel++;

            MiningUncleFacade.Instance.SendNotification(GameDefines.NOTIFY_GETNEWSHOVEL, data);
        }

    }

    public void CloseFog()
    {
        gameObject.SetActive(false);
    }

}
