using System.Collections.Generic;
using System.Linq;
using GGJ2018;
using Rewired;
using UnityEngine;
using Xunit;

// One engine a process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's match scene, as the game joins it, for the tests.
/// </summary>
static class Match {
    /// <summary>
    /// Loads the match afresh, pads at rest and time running, on its title.
    /// </summary>
    public static void Load() {
        ReInput.Reset();
        Time.timeScale = 1f;
        MatchScene.Load();
        Engine.Frame();
    }

    /// <summary>
    /// Loads the match and starts it with pad 0's StartGame.
    /// </summary>
    public static void Start() {
        Load();
        Tap(0, "StartGame");
    }

    public static void Tap(int pad, string action) {
        ReInput.players.GetPlayer(pad).Press(action);
        Engine.Frame();
        ReInput.players.GetPlayer(pad).Release(action);
        Engine.Frame();
    }

    /// <summary>
    /// The living player with that id.
    /// </summary>
    public static PlayerMainComponent Player(int id) {
        return Object.FindObjectsOfType<PlayerMainComponent>().Last(p => p.PlayerId == id && !p.IsDead);
    }

    /// <summary>
    /// Levels the player to the altar's DemonLevel and walks it into the altar.
    /// </summary>
    public static PlayerMainComponent MakeDemon(int id) {
        Player(id).LevelUp(2);
        Player(id).transform.position = GameObject.Find("Altar").transform.position;
        Engine.Frame();
        return Player(id);
    }

    public static string Animation(PlayerMainComponent player) {
        return player.GetComponentInChildren<Animator>().lastTriggerOrState;
    }

    public static List<Transform> CameraTargets {
        get { return Object.FindObjectOfType<MultipleTargetCamera>().targets; }
    }

    public static int Count(string name) {
        return Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);
    }
}
