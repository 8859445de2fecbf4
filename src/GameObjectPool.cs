using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the objects made from each prefab and hands out an inactive one again before making a
/// new one.
/// </summary>
public class GameObjectPool : MonoSingleton<GameObjectPool>
{
    private Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();

    public GameObject CreateObject(GameObject prefab, Transform parent)
    {
        List<GameObject> list;
        if (!pool.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            pool.Add(prefab, list);
        }

        // Objects destroyed elsewhere are dropped from the pool.
        list.RemoveAll(item => item == null);
        foreach (var item in list)
        {
            if (!item.activeSelf)
            {
                if (item.transform.parent != parent)
                {
                    item.transform.SetParent(parent);
                }
                item.SetActive(true);
                return item;
            }
        }

        GameObject obj = Instantiate(prefab, parent);
        obj.SetActive(true);
        list.Add(obj);
        return obj;
    }

    public void CloseGameObjectDelay(GameObject obj, float delay)
    {
        StartCoroutine(CloseDelay(obj, delay));
    }

    private IEnumerator CloseDelay(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The object stays in the pool, inactive, ready for the next CreateObject.
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }
}
