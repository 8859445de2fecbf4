/*
 * Links a GameObject to the MiningUncleFacade. Awake binds it as a mediator only when ClassName is
 * set, and OnDestroy always unbinds by ClassName.
 */
using UnityEngine;

public class MediationBinder : MonoBehaviour
{

    public string ClassName;

    public object ViewComponment
    {
        get { return gameObject; }
    }

    void Awake()
    {
        if (!string.IsNullOrEmpty(ClassName))
        {
            Bind();
        }
    }

    public void Bind()
    {
        MiningUncleFacade.Instance.BindMediator(this);
    }

    public void UnBind()
    {
        MiningUncleFacade.Instance.UnBindMediator(ClassName);
    }

    void OnDestroy()
    {
        UnBind();
    }
}
