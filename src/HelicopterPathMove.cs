/*
 * Flies this object through the waypoints in order after a start delay, moving at heliSpeed each
 * frame, and raises the static setRope event when it reaches the last waypoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterPathMove : MonoBehaviour
{
    
    public delegate void SetRope();
    /// <summary>
    /// The event is static, so subscribers hear from any instance that finishes its path.
    /// </summary>
    public static event SetRope setRope;

    public Transform[] waypoints;
    private int index = 0;

    public float timeToDelayInStart = 5f, heliSpeed = 8f;

    void Start()
    {
        StartCoroutine(MoveAlongPath());
    }

    IEnumerator MoveAlongPath()
    {
        yield return new WaitForSeconds(timeToDelayInStart);
        while (index < waypoints.Length)
        {
            transform.position = Vector3.MoveTowards(transform.position, waypoints[index].position, heliSpeed * Time.deltaTime);
            // This is the plain distance to the waypoint; within 0.5 units the next waypoint
            // becomes the target.
            if (Mathf.Sqrt((waypoints[index].position - transform.position).sqrMagnitude) <= 0.5f)
            {
                index++;
            }
            // The check runs in the same iteration as the increment, so the event fires on the
            // frame the last waypoint is reached. The loop condition then ends the coroutine, so
            // the event fires once. With an empty waypoint array it never fires.
            if(index == waypoints.Length)
            {
                print("Called somefunction");
                if(setRope != null)
                {
                    setRope();
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
