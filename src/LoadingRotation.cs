/*
 * Spins the object clockwise about world z at 360 degrees per second.
 */
using UnityEngine;

public class LoadingRotation : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, -90) * Time.deltaTime * 4, Space.World);
    }
}
