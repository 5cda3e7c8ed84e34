/*
 * Each frame, places this object in the 2D camera's world at the spot where the target appears on
 * the main camera's screen, with z set to zero.
 */
using UnityEngine;

public class FollowTVpos : MonoBehaviour
{
    public GameObject touchTvTarget;
    public Camera Camera2D;

    void Update()
    {
        Transform tr = touchTvTarget.transform;
        Vector3 screen_pos = Camera.main.WorldToViewportPoint(tr.position);
        screen_pos = Camera2D.ViewportToWorldPoint(screen_pos);
        screen_pos.z = 0.0f;
        transform.position = screen_pos;
    }
}
