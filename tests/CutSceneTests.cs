/*
 * Builds small scenes of objects, wires the scripts' public fields directly and their private ones
 * by reflection, then advances the host with Host.Run for a span of seconds or Host.Step for one
 * frame. The checks read positions, active flags and the values each Animator recorded.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Cut-scene shots, the helicopter, the sky-dive and the object pool.</summary>
public class CutSceneTests : Play
{
    /// <summary>
    /// Every actor gets an Animator, so the shots can record triggers on it and the tests can read
    /// its enabled flag and speed.
    /// </summary>
    static GameObject Runner(string name) { return Scenes.Make(name, null, typeof(Animator)); }

    /// <summary>
    /// Finds only non-public instance fields declared on the runtime type itself. An int given for
    /// an enum field is turned into that enum first, because FieldInfo.SetValue does not convert
    /// it.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        f.SetValue(target, f.FieldType.IsEnum ? System.Enum.ToObject(f.FieldType, value) : value);
    }

    [Fact]
    public void ShotsRunTheirActorsFadeAndHandOver()
    {
        var root = Scenes.Make("Shot2Root");
        var shot2 = Scenes.Make<Cam_Anim2>("Shot2", root.transform);
        shot2.Prisoner = Runner("Prisoner"); shot2.Gate = Runner("Gate"); shot2.Light = Runner("Light"); shot2.Fader = Runner("Fader");
        // Both animators start disabled, so the check after the first second shows that OpenGate
        // and CallAlarm switched them on.
        shot2.Gate.GetComponent<Animator>().enabled = shot2.Light.GetComponent<Animator>().enabled = false;
        shot2.Next = Scenes.Panel("Shot3Root", null);
        var shot3 = Scenes.Make<Cam_Anim3>("Shot3", shot2.Next.transform);
        shot3.Enemies = new[] { Runner("Guard") };
        var shot4 = Scenes.Make<Cam_Anim4>("Shot4");
        shot4.Prisoner = Runner("Runner");
        // No Cam_Anim4 method is called, so the test expects the shot itself to restore this speed
        // of 0 to 1 while the host runs.
        shot4.Prisoner.GetComponent<Animator>().speed = 0f;
        shot4.Dogs = new[] { Runner("Dog") };
        var shot5 = Scenes.Make<Cam_Anim5>("Shot5");
        shot5.Vehicles = new[] { Runner("Truck"), Runner("Helicopter") };
        var shot6 = Scenes.Make<Cam_Anim6>("Shot6");
        // Shot 6 shares the shot-2 fader, so both triggers land in one list, in call order.
        shot6.Fader = shot2.Fader;

        shot2.P_Run();
        shot2.OpenGate();
        shot2.CallAlarm();
        shot3.RunEnemies();
        Host.Run(1f);
        Assert.Equal(3.5f, shot2.Prisoner.transform.position.z, 3);
        Assert.Equal(0f, shot3.Enemies[0].transform.position.z);
        Assert.True(shot2.Gate.GetComponent<Animator>().enabled && shot2.Light.GetComponent<Animator>().enabled);
        Assert.Equal(1f, shot4.Prisoner.GetComponent<Animator>().speed);
        Assert.Equal(3f, shot4.Dogs[0].transform.position.z, 3);
        Assert.Equal(7.5f, shot5.Vehicles[0].transform.position.z, 3);
        Assert.Equal(13.5f, shot5.Vehicles[1].transform.position.z, 3);

        shot2.FadeIn();
        shot6.FadeOut();
        Assert.Equal(new[] { "FadeIn", "FadeOut" }, shot2.Fader.GetComponent<Animator>().triggers);
        // After the hand-over the first root is inactive. The prisoner is expected to stay at 3.5,
        // while the guard of the next shot moves on to 1.
        shot2.Next_Anim();
        Assert.False(root.activeSelf);
        Host.Run(1f);
        Assert.Equal(3.5f, shot2.Prisoner.transform.position.z, 3);
        Assert.Equal(1f, shot3.Enemies[0].transform.position.z, 3);
    }

    [Fact]
    public void TheHelicopterFliesItsWaypointsAndRaisesTheRopeOnce()
    {
        int ropes = 0;
        HelicopterPathMove.setRope += () => ropes++;
        var heli = Scenes.Make<HelicopterPathMove>("Helicopter");
        heli.timeToDelayInStart = 1f;
        // Scenes.At takes x and z, as the pool test shows, so the path runs from the origin to
        // (0,0,4) and then to (4,0,4).
        heli.waypoints = new[] { Scenes.At("A", 0f, 4f).transform, Scenes.At("B", 4f, 4f).transform };
        Host.Run(0.9f);
        Assert.Equal(Vector3.zero, heli.transform.position);
        // At 1.4 s the one-second delay is over, but the first leg runs along z only, so x is
        // still 0.
        Host.Run(0.5f);
        Assert.Equal(0f, heli.transform.position.x);
        Host.Run(1.5f);
        Assert.InRange(Vector3.Distance(heli.transform.position, heli.waypoints[1].position), 0f, 0.5f);
        Assert.Equal(1, ropes);
    }

    [Fact]
    public void DiversDropByRopeOrParachuteAndLandOnTheGround()
    {
        Scenes.At("Ground", 0f, 0f, null, typeof(BoxCollider)).tag = "Ground";
        var jump = Scenes.At("JumpPoint", 0f, 0f);
        jump.transform.position = new Vector3(0f, 12f, 0f);
        Heli_SkyDive Diver(string name, int type)
        {
            var go = Scenes.Make(name, null, typeof(Animator), typeof(CapsuleCollider));
            if (type == 0) go.AddComponent<NavMeshAgent>();
            var ray = Scenes.Make("Ray", go.transform);
            // Turned 90 degrees about x, the ray point's forward faces straight down.
            ray.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            var dive = go.AddComponent<Heli_SkyDive>();
            Set(dive, "type", type);
            Set(dive, "fallingSpeed", 5f);
            Set(dive, "rayStartPoint", ray.transform);
            Set(dive, "ropeLine", Scenes.Panel("Rope", go.transform).AddComponent<LineRenderer>());
            Set(dive, "ropeHandPoint", Scenes.Make("Hand", go.transform).transform);
            Set(dive, "ropeJumpPoint", jump.transform);
            Set(dive, "parachuteAnim", Scenes.Panel("Parachute", go.transform).AddComponent<Animator>());
            Set(dive, "CanvasObject", Scenes.Panel("Canvas", go.transform));
            go.transform.position = new Vector3(0f, 10f, 0f);
            return dive;
        }
        var rope = Diver("RopeDiver", 0);
        var chute = Diver("ChuteDiver", 1);
        var parachute = (Animator)typeof(Heli_SkyDive).GetField("parachuteAnim", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chute);
        // Disabled here so that the later check shows landing switched it back on.
        parachute.enabled = false;
        Host.Step();
        Assert.False(rope.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(1f, rope.GetComponent<Animator>().GetFloat("DiveState_ID"));
        Assert.Contains("IsRopingDown", chute.GetComponent<Animator>().triggers);
        Assert.True(parachute.gameObject.activeSelf);
        Host.Run(1f);
        var line = rope.GetComponentInChildren<LineRenderer>();
        Assert.Equal(jump.transform.position, line.GetPosition(0));
        Assert.Equal(rope.transform.position, line.GetPosition(1));
        // Falling at fallingSpeed 5 from y 10, one second brings the diver to about 5.
        Assert.InRange(rope.transform.position.y, 4.8f, 5f);

        Host.Run(0.9f);
        foreach (var diver in new[] { rope, chute })
        {
            // The chute diver has no agent, so ?. gives null, which passes; the rope diver's agent
            // must be enabled again. GetChild(4) is the fifth child made in Diver, the Canvas
            // panel.
            Assert.True(diver.GetComponent<NavMeshAgent>()?.enabled != false && diver.transform.GetChild(4).gameObject.activeSelf);
            Assert.True(diver.GetComponent<Animator>().GetBool("IsLand"));
            Assert.InRange(diver.transform.position.y, 0.85f, 1f);
        }
        Assert.True(parachute.enabled);
        Host.Run(1f);
        Assert.False(rope.GetComponent<Animator>().GetBool("IsLand"));
    }

    [Fact]
    public void ThePoolMakesItsCopiesAtTheCubesPlace()
    {
        var pool = Scenes.Make<ObjectPooler>("Pool");
        pool.cube = Host.Prefab(Scenes.At("Cube", 1f, 2f));
        Host.Step();
        Assert.Equal(10, pool.cubes.Count);
        Assert.All(pool.cubes, c => Assert.Equal(new Vector3(1f, 0f, 2f), c.transform.position));
        // Counts every active Untagged object: the ten copies plus exactly one other.
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Untagged").Length - 1);
    }
}
