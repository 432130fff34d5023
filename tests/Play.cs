using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// The engine's state is global: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's own scenes through its commands, as a user of the start does.</summary>
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        EnemyStateController.isPlayerCaptured = false;
        UnityEngine.Random.InitState(7);
    }

    protected static string Start(string scene)
    {
        Host.Start(scene);
        return Host.Screen();
    }

    protected static string Do(string command) => Host.Execute(command);

    /// <summary>The Game scene from the menu; invincible makes the ship ignore hits once its spawn protection ends.</summary>
    protected static void Game(bool invincible = false)
    {
        Start("Menu");
        Do("call MainMenu PlayGame");
        if (invincible)
        {
            Do("run 70");
            Do("run 1 I");
        }
    }

    protected static bool RunUntil(Func<bool> done, int frames = 3600, string keys = "")
    {
        for (int i = 0; i < frames && !done(); i++) Do("run 1 " + keys);
        return done();
    }

    protected static T Find<T>() where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault();

    protected static GameObject[] Players => GameObject.FindGameObjectsWithTag("Player");

    /// <summary>A prefab of the Game scene, by name.</summary>
    protected static GameObject Prefab(string name) => Find<StageController>().player.transform.parent.Find(name).gameObject;

    /// <summary>Lets a shot from the named prefab land on the target, then runs a frame.</summary>
    protected static void Shoot(GameObject target, string shot)
    {
        Object.Instantiate(Prefab(shot), target.transform.position, Quaternion.identity);
        Do("run 1");
    }

    /// <summary>Sets a serialized field of the Game scene's first stage, before the stage starts.</summary>
    protected static void SetFirstStage(string name, object value)
    {
        StageController stages = Find<StageController>();
        Stage stage = ((Stage[])FieldOf(stages, "stages").GetValue(stages))[0];
        FieldOf(stage, name).SetValue(stage, value);
    }

    static FieldInfo FieldOf(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
}
