using UnityEngine;

public class RotateXngYun : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(transform.position, -5 * Time.deltaTime, Space.World);
    }
}
