/*
 * Spins Earth and EarthSide in opposite directions at 3 degrees per second every frame. A
 * coroutine started in Awake keeps fading the image's alpha between 0 and 1, taking 3 seconds for
 * each fade.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EarthAround : MonoBehaviour
{
    public Transform Earth;
    public Transform EarthSide;

    public Image image;

    void Awake()
    {
        StartCoroutine("LittleStar");
    }

    void Update()
    {
        Earth.Rotate(Earth.position, -3f * Time.deltaTime, Space.World);
        EarthSide.Rotate(EarthSide.position, 3f * Time.deltaTime, Space.World);
    }


    IEnumerator LittleStar()
    {
        while(true)
        {
            image.DOFade(1, 3);
            // Each wait equals the fade length, so one fade ends before the next begins.
            yield return new WaitForSeconds(3);
            image.DOFade(0, 3);
            yield return new WaitForSeconds(3);

        }
    }
}
