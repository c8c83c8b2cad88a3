using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests
{
    static Animator Player(float maxForce, float maxSpeed)
    {
        World.Load("Level_1");
        var player = World.Body("Player", "Player", 0, 0).AddComponent<PlayerBehaviour>();
        player.maxForce = maxForce;
        player.maxSpeed = maxSpeed;
        // The script animates through this field, so it must point at the body's Animator.
        return player.animation = player.GetComponent<Animator>();
    }

    static void Swipe(TouchPhase phase, float x, float y)
    {
        Input.touches = new[] { new Touch { phase = phase, deltaPosition = new Vector2(x, y) } };
        Engine.Run(0.02f);
        // Touches are cleared after one frame so each call is a single swipe.
        Input.touches = new Touch[0];
    }

    [Fact]
    public void MovedTouchGivesAnImpulseAndHeading()
    {
        var animator = Player(2, 100);
        // A Began touch gives no impulse; only Moved does.
        Swipe(TouchPhase.Began, 0, 3);
        Assert.Equal(new Vector2(0, 0), animator.GetComponent<Rigidbody2D>().velocity);
        Assert.True(animator.GetBool("idleFront"));
        Swipe(TouchPhase.Moved, 0, 3);
        // The impulse is deltaPosition times maxForce: (0, 3) × 2 = (0, 6).
        Assert.Equal(new Vector2(0, 6), animator.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal("moveUp", animator.ToString());
        Engine.Run(0.02f);
        // With no touch on the next frame, the last heading picks the idle state, so up gives
        // idleBack.
        Assert.Equal("idleBack", animator.ToString());
    }

    [Theory]
    [InlineData(1, 1, "moveRight")]
    [InlineData(-1, 1, "moveUp")]
    [InlineData(-1, 0, "moveLeft")]
    [InlineData(-1, -1, "moveDown")]
    public void HeadingByQuarterAndSpeedClamped(float x, float y, string heading)
    {
        var animator = Player(3, 1);
        Swipe(TouchPhase.Moved, x, y);
        var velocity = animator.GetComponent<Rigidbody2D>().velocity;
        // maxForce 3 gives a speed of at least 3, yet the player is clamped to maxSpeed 1 in the
        // same frame.
        Assert.Equal(1, velocity.magnitude, 4);
        Assert.Equal(new Vector2(x, y).normalized.x, velocity.normalized.x, 4);
        Assert.Equal(heading, animator.ToString());
    }

    [Fact]
    public void ContactsHurtByHeadingAndWaterEndsTheRun()
    {
        var animator = Player(1, 100);
        Engine.Run(0.02f);
        // Hurt follows the heading: idle gives hurtFront, and after a right swipe it gives
        // hurtRight.
        animator.gameObject.SendMessage("OnTriggerEnter2D", World.Collider("Bug", "Enemy"));
        Assert.True(animator.GetBool("hurtFront"));
        Swipe(TouchPhase.Moved, 1, 0);
        // A crate contact leaves the heading unchanged.
        animator.gameObject.SendMessage("OnTriggerEnter2D", World.Collider("CrateUpColD", "Crate"));
        Assert.Equal("moveRight", animator.ToString());
        animator.gameObject.SendMessage("OnTriggerEnter2D", World.Collider("Bug", "Enemy"));
        Assert.True(animator.GetBool("hurtRight"));
        animator.gameObject.SendMessage("OnTriggerEnter2D", World.Collider("Water", "Water"));
        // Water loads MainMenu on the next frame, not during the contact.
        Assert.Equal("Level_1", SceneManager.GetActiveScene().name);
        Engine.Run(0.02f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
