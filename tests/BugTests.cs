using System;
using UnityEngine;
using Xunit;

public class BugTests
{
    /// <summary>
    /// Animator state prefix per bug. The pink bug's prefix is lowercase "mov".
    /// </summary>
    public static TheoryData<Type, string> Bugs => new()
    {
        { typeof(GreenBugBehaviour), "Move" },
        { typeof(MagneticBugBehaviour), "Move" },
        { typeof(PinkBugBehaviour), "mov" },
    };

    /// <summary>
    /// Crash clip field, dead prefix and splash volume per bug. Only the pink bug splashes at 0.05.
    /// </summary>
    public static TheoryData<Type, string, string, float> Sounds => new()
    {
        { typeof(GreenBugBehaviour), "greenBugCrash", "Dead", 0.1f },
        { typeof(MagneticBugBehaviour), "magneticBugCrash", "Dead", 0.1f },
        { typeof(PinkBugBehaviour), "pinkBugCrash", "dead", 0.05f },
    };

    /// <summary>
    /// The player sits 10 left of the bug, and the default maxSpeed of 100 keeps the clamp out of
    /// the way.
    /// </summary>
    static Rigidbody2D Chase(Type type, float maxSpeed = 100)
    {
        World.Load("Level_1");
        World.Body("Player", "Player", -10, 0);
        return World.Bug(type, World.Body("Bug", "Enemy", 0, 0), maxSpeed).GetComponent<Rigidbody2D>();
    }

    [Theory]
    [MemberData(nameof(Bugs))]
    public void ChasesThePlayerWithClampedImpulses(Type type, string move)
    {
        // Nothing moves before 1 s. The clamp lags a tick: the first impulse leaves -1, and the
        // next tick cuts it to maxSpeed 0.6.
        var body = Chase(type, 0.6f);
        Engine.Run(0.98f);
        Assert.Equal(new Vector2(0, 0), body.velocity);
        Engine.Run(0.02f);
        Assert.Equal(new Vector2(-1, 0), body.velocity);
        Engine.Run(0.02f);
        Assert.Equal(new Vector2(-0.6f, 0), body.velocity);
        Assert.Equal(move + "Left", body.GetComponent<Animator>().ToString());
    }

    [Theory]
    [MemberData(nameof(Bugs))]
    public void SkipsOneTickForAnEnemyNearerItsTarget(Type type, string move)
    {
        var body = Chase(type);
        Engine.Run(1);
        // Far is 15 from the player, farther than the bug's 10, so the 1.5 s impulse still comes
        // and -1 becomes -2.
        var far = World.Collider("Far", "Enemy");
        far.transform.position = new Vector3(5, 0, 0);
        body.gameObject.SendMessage("OnTriggerEnter2D", far);
        Engine.Run(0.5f);
        Assert.Equal(-2, body.velocity.x);
        // Near is 1 from the player, so the 2 s impulse is skipped and the 2.5 s one gives -3.
        var near = World.Collider("Near", "Enemy");
        near.transform.position = new Vector3(-9, 0, 0);
        body.gameObject.SendMessage("OnTriggerEnter2D", near);
        Engine.Run(0.5f);
        Assert.Equal(-2, body.velocity.x);
        Engine.Run(0.5f);
        Assert.Equal(-3, body.velocity.x);
        Assert.Equal(move + "Left", body.GetComponent<Animator>().ToString());
    }

    [Theory]
    [MemberData(nameof(Bugs))]
    public void CrateSideTurnsItTowardThatWaypointForOneTick(Type type, string move)
    {
        World.Load("Level_1");
        World.Body("Player", "Player", 10, 0);
        var body = World.Bug(type, World.Body("Bug", "Enemy", 0, 0)).GetComponent<Rigidbody2D>();
        Engine.Run(0.02f);
        // Sent at 0.02 s. The impulse at 1 s goes to the waypoint, not to the player at +10.
        body.gameObject.SendMessage("OnTriggerEnter2D", World.Collider("CrateDownColL", "Crate"));
        Engine.Run(0.98f);
        // Waypoint offset from the bug at the origin. The pink bug's waypoint lies lower.
        var waypoint = new Vector2(-10.8f, type == typeof(PinkBugBehaviour) ? -3.5f : 0).normalized;
        var detour = body.velocity;
        Assert.Equal(waypoint.x, detour.x, 4);
        Assert.Equal(waypoint.y, detour.y, 4);
        Assert.Equal(move + "Left", body.GetComponent<Animator>().ToString());
        Engine.Run(0.5f);
        // The next tick chases the player again and adds a unit impulse along x.
        Assert.Equal(1, body.velocity.x - detour.x, 3);
    }

    [Theory]
    [MemberData(nameof(Sounds))]
    public void PlayerContactCrashesAndWaterDrownsIt(Type type, string crash, string dead, float splashVolume)
    {
        var body = Chase(type);
        var crashClip = new AudioClip(crash);
        World.Set(body.GetComponent<MonoBehaviour>(), crash, crashClip);
        var audio = body.GetComponent<AudioSource>();
        Engine.Run(1.02f);
        body.gameObject.SendMessage("OnTriggerEnter2D", GameObject.Find("Player").GetComponent<Collider2D>());
        // Crash volume is 0.1 for every bug.
        Assert.Equal((crashClip, 0.1f), audio.played[0]);
        body.gameObject.SendMessage("OnTriggerEnter2D", World.Collider("Water", "Water"));
        Engine.Run(0.02f);
        Assert.Equal(new Vector2(0, 0), body.velocity);
        Assert.Equal("splash", audio.played[1].clip.name);
        Assert.Equal(splashVolume, audio.played[1].volume);
        Assert.Equal(dead + "Left", body.GetComponent<Animator>().ToString());
        // No sound plays while dying. The bug is destroyed between 0.72 and 0.84 s after the
        // water.
        Engine.Run(0.7f);
        Assert.Equal(2, audio.played.Count);
        Assert.NotNull(GameObject.FindWithTag("Enemy"));
        Engine.Run(0.12f);
        // Compare the GameObject itself so Unity's destroyed-object equality applies.
        Assert.True(body.gameObject == null);
        Assert.Null(GameObject.FindWithTag("Enemy"));
    }

    [Fact]
    public void GreenBugFollowsANearMagneticBugUntilItIsDestroyed()
    {
        World.Load("Level_1");
        World.Body("Player", "Player", 10, 0);
        // A plain body named MagneticBug1 is enough, with no behaviour. At distance 3, within 4,
        // the bug heads to it at (0, 1).
        var magnetic = World.Body("MagneticBug1", "Enemy", 0, 3);
        var bug = World.Bug(typeof(GreenBugBehaviour), World.Body("Bug", "Enemy", 0, 0));
        World.Set(bug, "magneticDistance", 4f);
        Engine.Run(1);
        Assert.Equal(new Vector2(0, 1), bug.GetComponent<Rigidbody2D>().velocity);
        UnityEngine.Object.Destroy(magnetic);
        Engine.Run(0.5f);
        // Once it is destroyed, the next impulse turns back toward the player on the right.
        Assert.True(bug.GetComponent<Rigidbody2D>().velocity.x > 0.99f);
    }

    [Theory]
    [InlineData(0, 3, 2)]
    [InlineData(0, 12, 20)]
    public void GreenBugKeepsToThePlayerWhenTheMagneticBugIsTooFarOrFartherThanIt(float x, float y, float magneticDistance)
    {
        World.Load("Level_1");
        World.Body("Player", "Player", 10, 0);
        World.Body("MagneticBug1", "Enemy", x, y);
        var bug = World.Bug(typeof(GreenBugBehaviour), World.Body("Bug", "Enemy", 0, 0));
        World.Set(bug, "magneticDistance", magneticDistance);
        Engine.Run(1);
        Assert.Equal(new Vector2(1, 0), bug.GetComponent<Rigidbody2D>().velocity);
    }
}
