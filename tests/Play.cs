using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new play session with the example's scenes registered.</summary>
public abstract class Play
{
    protected Play()
    {
        Host.Reset();
        Host.Echo = false;
        Scenes.Register();
    }

    /// <summary>Loads the scene and runs its first frame (Awake, OnEnable, Start, Update).</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Step(2);
    }

    protected Game_Controller gc;
    protected Enemy_Behaviour[] guards;

    /// <summary>The example's gameplay scene at the saved level, after its first frames.</summary>
    protected Game_Controller Level(int level, Action<Game_Controller> setup = null)
    {
        PlayerPrefs.SetInt("Level", level);
        Host.Build(() =>
        {
            Scenes.Gameplay();
            if (setup != null) setup(UnityEngine.Object.FindObjectOfType<Game_Controller>());
        });
        Host.Step(2);
        gc = Game_Controller.Instance;
        guards = GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<Enemy_Behaviour>()).ToArray();
        return gc;
    }

    protected static Player_BehaviourController Player { get { return Player_BehaviourController.Instance; } }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static GameObject Obj(string name)
    {
        return GameObject.Find(name);
    }
}
