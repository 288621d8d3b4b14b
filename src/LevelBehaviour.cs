/*
 * Holds per-level settings filled in the inspector: the player start, the completion trigger,
 * rewards, enemy positions, feature flags, and serializable lists of locks, tips and waypoints. It
 * contains no logic of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelBehaviour : MonoBehaviour
{
    public Transform playerStartingPos;
    public GameObject levelCompleteTrigger;

    public int levelCompleteCash = 200;
    public int enemyCount;
    public int levelXP;
    public float timeFrame;
    public Transform[] enemyPositions;
    public string levelDetails;

    public bool isSpecialLevel;
    public bool hasLevelTips;
    public bool hasSystemDataBase;
    public bool shallBreakPrison;
    public bool proShooterLevel;
    public bool hasWaypoints;
    public bool baarish;
    public bool hasLaserShooters;

    public bool continueLevel;
    /// <summary>
    /// Defaults to true, unlike the other flags, which start false.
    /// </summary>
    public bool givePlayerControls = true;

    /// <summary>
    /// Names the kind of each lock entry; an entry left unset reads as None, the first value.
    /// </summary>
    public enum LockTerm { None, Laptop, Passcode, LockPickUp, DoorOpen}
    public List<GameObject> objectsForCutScene = null;
    public List<LockType> lockTypeList = null;

    public enum ObjectsToUnlock
    {
        Door,
        SpotLight,
        CCTV_Cam,
        
    }
    /// <summary>
    /// One lock in the level: its kind, where it sits, a timer value and the text shown on success.
    /// </summary>
    [Serializable]
    public class LockType
    {
        public LockTerm lockType;
        public Transform lockPos;
        public float lockTimer;
        public string successMessage;
    }

    /// <summary>
    /// One tip, with tipShown recording whether it has been displayed.
    /// </summary>
    [Serializable]
    public class Guides
    {
        public bool tipShown;
        public string message;
    }
    public List<Guides> levelGuide = null;

    /// <summary>
    /// A point paired with an occupancy flag, so one point can be claimed by a single user at a
    /// time.
    /// </summary>
    [Serializable]
    public class Waypoints
    {
        public Transform point;
        public bool isOccupied;
    }
    public List<Waypoints> wayPointsContainer = null;
}
