/*
 * Shows and hides the WatchAd object on a timer: once shown it is hidden after 15 seconds, and
 * once hidden it reappears after 180 seconds. Each counter only grows while the object is in its
 * matching state.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdTips : MonoBehaviour
{
    public GameObject WatchAd;

    private float waitTime = 0;

    private float showTime = 0;

    void Update()
    {
        if(WatchAd.activeSelf)
        {
            showTime += Time.deltaTime;

            if(showTime > 15)
            {
                WatchAd.SetActive(false);

                showTime = 0;
            }
        }
        else
        {
            waitTime += Time.deltaTime;

            if(waitTime > 180)
            {
                WatchAd.SetActive(true);

                waitTime = 0;

            }
        }
    }
}
