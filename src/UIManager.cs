/*
 * Keeps a static name-to-panel table and loads, opens, closes and destroys UI panels by name.
 * Panels enter the table either through their own Awake or through CreateUI, which instantiates a
 * prefab from Resources under Prefabs/UI, resets its transform and leaves it inactive. Open reuses
 * a registered panel or creates one on demand, then sets ExtraData, activates it and calls its
 * Open. The table is static, so it outlives any single manager instance until OnDestroy empties
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class UIManager : MonoSingleton<UIManager>
{
    public static Dictionary<string, UIBasePanel> UILists = new Dictionary<string, UIBasePanel>();
    private void Start()
    {
    }
    /// <summary>
    /// The first registration wins: a name already present is ignored, so re-adding never throws.
    /// </summary>
    public static void Add(string UIName, UIBasePanel ui)
    {
        if (!UILists.ContainsKey(UIName))
        {
            UILists.Add(UIName, ui);
        }
    }
    /// <summary>
    /// Only deactivates the panel and keeps its entry, unlike Destroy.
    /// </summary>
    public void Remove(string UIName)
    {
        if (UILists.ContainsKey(UIName))
        {
            UIBasePanel Ui = UILists[UIName];
            Ui.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Removes the entry even when the stored panel was already destroyed and compares equal to
    /// null.
    /// </summary>
    public void Destroy(string UIName)
    {
        if (UILists.ContainsKey(UIName))
        {
            UIBasePanel ui = UILists[UIName];
            if (ui != null)
            {
                DestroyObject(ui.gameObject);
            }

            UILists.Remove(UIName);
        }
    }
  
	
    public void Push()
    {
    }
    public void Pop()
    {

    }
    /// <summary>
    /// 预加载一个UI
    /// </summary>
    public void PreLoad(string UIName)
    {
        CreateUI(UIName);
    }
    /// <summary>
    /// 载入一个UI
    /// </summary>
    public void Load(string UIName)
    {
        CreateUI(UIName);

    }
    /// <summary>
    /// Returns the existing object when the name is registered, and logs and returns null when no
    /// prefab loads.
    /// </summary>
    GameObject CreateUI(string UIName)
    {
        if (Exist(UIName))
        {
            UIBasePanel _ui = RetrieveUI(UIName);
            return _ui.gameObject;
        }
        GameObject ui = Resources.Load("Prefabs/UI/" + UIName) as GameObject;
        if (ui == null)
        {
            Debug.Log("====CreateUI object is null!" + UIName);
            return null;
        }
        ui = Instantiate(ui);
        ui.transform.position = Vector3.zero;
        ui.transform.localScale = Vector3.one;
        ui.SetActive(false);
        // If the instance's Awake already registered it under the same name, Add ignores this
        // call.
        Add(UIName, ui.GetComponent<UIBasePanel>());

        return ui;
    }
    /// <summary>
    /// 关闭一个UI
    /// </summary>
    public void Close(string UIName)
    {
        UIBasePanel ui = RetrieveUI(UIName);
        if (ui != null)
        {
            ui.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 打开一个UI
    /// </summary>
    public UIBasePanel Open(string UIName, object data = null)
    {
        UIBasePanel ui = RetrieveUI(UIName);
        if (ui != null)
        {
            ui.ExtraData = data;
            ui.gameObject.SetActive(true);
            ui.Open();
            return ui;
        }
        else
        {
            // Logs an error but still tries to create and open the panel. It returns null only
            // when the prefab could not be loaded.
            Debug.LogError("=====>UI不存在");
            GameObject created = CreateUI(UIName);
            if (created != null)
            {
                ui = created.GetComponent<UIBasePanel>();
            }
            if (ui != null)
            {
                ui.ExtraData = data;
                ui.gameObject.SetActive(true);
                ui.Open();
                return ui;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取UI
    /// </summary>
    public UIBasePanel RetrieveUI(string UIName)
    {
        if (UILists.ContainsKey(UIName))
        {
            UIBasePanel ui = UILists[UIName];
            return ui;
        }


        return null;
    }
    bool Exist(string UIName)
    {
        return UILists.ContainsKey(UIName);
    }
    #region 响应函数
    /// <summary>
    /// 退出清理程序
    /// </summary>
    public void OnDestroy()
    {
        base.OnDestroy();
        // Calls Object.Destroy on each panel's GameObject rather than the name-based Destroy, so
        // the table is not modified during iteration. The table is cleared afterwards.
        foreach (string key in UILists.Keys)
        {
            UIBasePanel value = UILists[key];
            if (value != null)
                Destroy(value.gameObject);
        }
        UILists.Clear();
    }
    #endregion
}
