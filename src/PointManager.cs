/*
 * Hands out alert points one at a time from a shared static instance, marking each as occupied
 * until FreeAlertPoint releases it.
 */
using UnityEngine;
using System;

public class PointManager : MonoBehaviour
{
    public static PointManager instance;
    [Serializable]
    public class AlertPoints
    {
        public Transform alertPoint;
        public bool isOccupied;
    }

    public AlertPoints[] alertPoints;

    Transform temp;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Returns null when every point is occupied or the array is empty, since the loop then assigns
    /// nothing.
    /// </summary>
    public Transform AssignAlertPoint()
    {
        Transform toReturn = null;
        // Starts at a random point and tries each point once from there, so a free point is
        // always found.
        int start = UnityEngine.Random.Range(0, alertPoints.Length);
        for (int i = 0; i < alertPoints.Length; i++)
        {
            // The search wraps around; with 4 points and a start of 2, it checks 2, 3, 0, 1.
            int index = (start + i) % alertPoints.Length;
            if (!alertPoints[index].isOccupied)
            {
                alertPoints[index].isOccupied = true;


                toReturn = alertPoints[index].alertPoint;
                break;
            }
        }

       

        return toReturn;
        

    }

    public void FreeAlertPoint(Transform position)
    {
        foreach (var item in alertPoints)
        {
            // Frees every entry holding this transform; an unknown or already free transform
            // changes nothing.
            if(item.alertPoint == position && item.isOccupied)
            {
                item.isOccupied = false;
            }
        }
    }
}
