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
        // The first instance wins. Later copies do not replace it.
        if(instance == null)
        {
            instance = this;
        }
    }

    public Transform AssignAlertPoint()
    {
        Transform toReturn = null;
        for (int i = 0; i < alertPoints.Length; i++)
        {
            // Makes alertPoints.Length random picks, which may repeat, so it can return null while
            // a point is free. With 4 points and 1 free, the chance is (3/4)^4 ≈ 0.32.
            int random = UnityEngine.Random.Range(0, alertPoints.Length);
            if (!alertPoints[random].isOccupied)
            {
                alertPoints[random].isOccupied = true;


                toReturn = alertPoints[random].alertPoint;
                break;
            }
        }

       

        return toReturn;
        

    }

    /// <summary>
    /// Matches by Transform reference. Freeing a point that is not occupied does nothing.
    /// </summary>
    public void FreeAlertPoint(Transform position)
    {
        foreach (var item in alertPoints)
        {
            if(item.alertPoint == position && item.isOccupied)
            {
                item.isOccupied = false;
            }
        }
    }
}
