/*
 * Defines the panel contract and a MonoBehaviour base whose instances register themselves in
 * UIManager's shared table by UIName on Awake. Close only deactivates the object unless asked to
 * destroy it; in that case UIManager destroys it and drops the entry. OnDestroy also clears the
 * entry and removes the facade mediator of the same name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public interface IBasePanel
{
    void Close(bool destory = false);

    void Open();

    void HideView();
    void ShowView();
    void VisibleComponent(bool visible);
}

public class UIBasePanel : MonoBehaviour, IBasePanel
{

    public delegate void DelegateOnClick();
    public delegate void DelegateOnClickWithParams(object obj);

    public string UIName;
    public UI_TYPE Type;
    public string Path;
    public int FilterMode;  //为0表示穿透接受点击 为1表示穿透不接受点击
    /// <summary>
    /// 额外数据
    /// </summary>
    public object ExtraData;

    public void Awake()
    {
        UIManager.Add(UIName, this);
    }


    public void Close(bool destroy=false)
    {
        gameObject.SetActive(false);
        if(destroy)
        {
           // UIManager.Destroy removes the table entry at once, while Unity destroys the object
           // later. As a result, this panel's OnDestroy finds no entry and only removes the
           // mediator.
           MonoSingleton<UIManager>.Instance.Destroy(UIName);
        }
    }

    public void Open()
    {
    }

    public void HideView()
    {
    }

    public void ShowView()
    {
    }

    public void VisibleComponent(bool visible)
    {
    }

    #region 其他UI响应

    public void OnDestroy()
    {
        if (MonoSingleton<UIManager>.Instance != null)
        {
            MonoSingleton<UIManager>.Instance.Destroy(UIName);
            MiningUncleFacade.Instance.RemoveMediator(UIName);
        }
    }
    #endregion
}
