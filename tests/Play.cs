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

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    protected static GameObject Obj(string name)
    {
        return GameObject.Find(name);
    }

    protected static void Hit(GameObject target, GameObject by)
    {
        target.SendMessage("OnCollisionEnter", new Collision(by.GetComponent<Collider>()));
    }
}
