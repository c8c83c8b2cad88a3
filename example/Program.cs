// Plays Level_1 on the Unity stand-in. The example does the host's part: it builds the objects the
// level scene would hold, swipes, and delivers the contacts physics would. The scripts do the rest,
// loading Level_2 and then MainMenu themselves.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The scripts advance from the active scene's name, so Level_1 must be active before anything is
// built.
SceneManager.LoadScene("Level_1");

var player = Body(new GameObject("Player"), "Player", 0, 0);
var playerScript = player.AddComponent<PlayerBehaviour>();
playerScript.maxForce = 0.5f;
playerScript.maxSpeed = 3;
playerScript.animation = player.GetComponent<Animator>();

var magnetic = Body(new GameObject("MagneticBug1"), "Enemy", -6, 2).AddComponent<MagneticBugBehaviour>();
Chaser(magnetic).magneticBugCrash = new AudioClip("magneticBugCrash");
var green = Body(new GameObject("GreenBug"), "Enemy", 5, 4).AddComponent<GreenBugBehaviour>();
Chaser(green).greenBugCrash = new AudioClip("greenBugCrash");
// Green starts about 11.2 from the magnetic bug (dx 11, dy 2). That is beyond 3, so it chases the
// player first.
green.magneticDistance = 3;
var pink = Body(new GameObject("PinkBug"), "Enemy", 4, -5).AddComponent<PinkBugBehaviour>();
Chaser(pink).pinkBugCrash = new AudioClip("pinkBugCrash");

// FindWithTag does not return objects made by GameObject.Prefab, so this Enemy-tagged template is
// not a bug in play.
var prefab = Body(GameObject.Prefab("GreenBug"), "Enemy", 0, 0).AddComponent<GreenBugBehaviour>();
Chaser(prefab).greenBugCrash = green.greenBugCrash;
new GameObject("Tree").AddComponent<TreeFactoryBehaviour>().greenBugPrefab = prefab.gameObject;

var water = Collider("Water", "Water");
foreach (var side in new[] { "U", "D", "L", "R" })
{
    Collider("CrateUpCol" + side, "Crate");
    Collider("CrateDownCol" + side, "Crate");
}
new GameObject("GameLoop").AddComponent<GameLoopController>();
var music = new GameObject("Music").AddComponent<Sound_Controller>().GetComponent<AudioSource>();
Show("Level_1 built");

// One frame of a Moved touch and then none, so the swipe gives a single impulse.
Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(4, 1) } };
Engine.Run(0.02f);
Input.touches = new Touch[0];
Show("the player swipes right");
for (var second = 0; second < 3; second++)
{
    Engine.Run(1);
    Show("chasing");
}

// Each side needs its own contact: the bug plays its crash, and the player plays its hurt
// animation.
Touch(green.gameObject, player);
Touch(player, green.gameObject);
Show("the green bug touches the player");
// This crate side turns the bug toward its waypoint for one tick, and then it chases again.
Touch(magnetic.gameObject, GameObject.Find("CrateDownColL"));
Engine.Run(0.5f);
Show("the magnetic bug touched CrateDownColL and turned toward its waypoint");
// Any nonzero _Mute mutes the music on the next frame.
PlayerPrefs.SetInt("_Mute", 1);
Engine.Run(0.02f);
Show("_Mute set to 1");

foreach (var bug in new MonoBehaviour[] { green, magnetic, pink })
    Touch(bug.gameObject, water);
Engine.Run(0.02f);
Show("each bug falls into the water");
// Bugs are destroyed under a second after the water, and the level advances about a second after
// the last one goes. The time cap keeps the loop finite if it never does.
while (SceneManager.GetActiveScene().name == "Level_1" && Engine.time < 14)
    Engine.Run(0.02f);
Show("every bug is gone");

// Level_2 is active now, so the example builds its GameLoop as it did for Level_1.
new GameObject("GameLoop").AddComponent<GameLoopController>();
Input.PressKey(KeyCode.Escape);
Engine.Run(0.02f);
Show("Escape pressed in Level_2");

GameObject Body(GameObject obj, string tag, float x, float y)
{
    obj.tag = tag;
    obj.transform.position = new Vector3(x, y, 0);
    obj.AddComponent<Rigidbody2D>();
    obj.AddComponent<Animator>();
    obj.AddComponent<AudioSource>();
    obj.AddComponent<Collider2D>();
    return obj;
}

// dynamic lets one helper set the same-named fields on all three bug types. A misspelled name
// fails at run time, not compile time.
dynamic Chaser(MonoBehaviour bug)
{
    dynamic chaser = bug;
    chaser.maxForce = 1f;
    chaser.maxSpeed = 2f;
    chaser.aiLevel = 0.5f;
    chaser.splash = new AudioClip("splash");
    return chaser;
}

GameObject Collider(string name, string tag) => new GameObject(name) { tag = tag }.AddComponent<Collider2D>().gameObject;

// Physics detects no overlaps here: a contact is delivered as Unity delivers it, to the one touched.
void Touch(GameObject touched, GameObject other) => touched.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

void Show(string what)
{
    Console.WriteLine($"t={Engine.time:F2}s {what}; scene {SceneManager.GetActiveScene().name}");
    foreach (var obj in new Component[] { player.transform, magnetic, green, pink })
    {
        // Destroyed components compare equal to null under Unity's ==, so bugs gone in the water
        // are skipped.
        if (obj == null)
            continue;
        var sounds = obj.GetComponent<AudioSource>().played;
        // Only the latest sound is printed, and an empty list prints nothing.
        var last = sounds.Count == 0 ? "" : $", played {sounds.Count}, last {sounds[^1].clip.name} at {sounds[^1].volume}";
        Console.WriteLine($"  {obj.name} at {obj.transform.position} [{obj.GetComponent<Animator>()}]{last}");
    }
    if (music != null)
        Console.WriteLine($"  music mute: {music.mute}");
}
