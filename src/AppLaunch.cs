using UnityEngine;

public class AppLaunch : MonoBehaviour
{
    // Use this for initialization
    public void Awake()
    {
        MiningUncleFacade.Instance.Launch();
    }
}
