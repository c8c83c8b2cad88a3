/*
 * Moves a 2D physics body each physics step from a dragging first touch, turning the touch's
 * screen delta into an impulse and capping the resulting speed. The impulse also becomes the
 * stored heading, whose angle picks one of four move bools on the Animator; with no finger on the
 * screen, the idle bool for the last facing shows instead. Trigger contacts either set a hurt bool
 * for the current facing or, for water, clear the alive flag so that later physics steps load the
 * main menu scene.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour
{
    // Max Force and Max Speed of Player Behaviour
    public float maxForce;
    public float maxSpeed;

    // Animator
    public Animator animation;

    /// <summary>
    /// The four facings; playerHeadingStatus keeps the last one so that the idle and hurt bools can
    /// match it.
    /// </summary>
    private enum PlayerHeadingStatus { up, down, right, left };

    // Movement Vector
    private Vector2 vMovement;

    // Heading Vector
    private Vector3 vHeading;
    private Vector3 vOrigin;

    // Rigidbody 2D Player
    private Rigidbody2D body;

    // Player Alive Control
    private bool alive;

    // Player Heading Control
    private PlayerHeadingStatus playerHeadingStatus;


        // Start is called before the first frame update
    void Start()
    {
        // Starting facing down makes idleFront the first idle bool shown before any touch.
        playerHeadingStatus = PlayerHeadingStatus.down;
        vMovement = new Vector2(0, 0);
        alive = true;
        // FixedUpdate reads and writes this body, so a Rigidbody2D must be on the same object.
        body = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (alive)
        {
            float horizontalForce = Input.GetAxis("Horizontal");
            float verticalForce = Input.GetAxis("Vertical");

            //Check for touches
            if (Input.touchCount > 0)
            {                    
                //identify the first touch
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    //record the delta position of the touch on the screen
                    Touch t = Input.touches[0];

                    // The touch delta is in screen pixels moved since the last frame, so a faster
                    // swipe gives a larger impulse; for example, delta (10, 0) with maxForce 0.5
                    // gives an impulse of (5, 0).
                    horizontalForce = t.deltaPosition.x;
                    verticalForce = t.deltaPosition.y;

                    vMovement = new Vector2(horizontalForce, verticalForce);
                    vMovement = vMovement * maxForce;                       

                    // Impulse mode changes the momentum at once instead of spreading the force
                    // over the step.
                    body.AddForce(vMovement, ForceMode2D.Impulse);
                    // The heading is only written while dragging, so after the finger lifts it
                    // still holds the last drag direction for the idle branch to use.
                    vHeading.x = vMovement.x;
                    vHeading.y = vMovement.y;
                    vHeading.z = 0;
                }
            }
            else
            {
                // A finger that is held but not moving skips both branches, leaving vMovement at
                // its last value, so the move animation keeps playing.
                vMovement = new Vector2(0, 0);
            }

            // With no touch on the screen vMovement is zero, and the idle bool of the last heading
            // shows.
            if (vMovement.x == 0 && vMovement.y == 0)
            {
                // vOrigin is never assigned, so it stays at zero and the angle comes from vHeading
                // alone.
                setHeading(getHeading(vOrigin, vHeading), true);
            }
            else
            {
                setHeading(getHeading(vOrigin, vHeading), false);
            }         

            // The velocity is clamped without changing its direction; for example, (6, 8) has
            // magnitude 10 and becomes (3, 4) with maxSpeed 5.
            if (body.velocity.magnitude > maxSpeed)
            {                
                body.velocity = body.velocity.normalized * maxSpeed;
            }
        }
        else
        {
            // The code shown never sets alive back to true, so every later physics step calls
            // LoadScene again until the scene changes.
            deadProcess();
        }        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A crate gives no reaction. Any hurt bool set here lasts only until the next FixedUpdate,
        // because setHeading clears all bools through resetAnimationHeading.
        if (other.gameObject.CompareTag("Water"))
        {
            alive = false;
        }
        else if (!other.gameObject.CompareTag("Crate"))
        {
            if(playerHeadingStatus == PlayerHeadingStatus.up)
            {
                animation.SetBool("hurtBack", true);
            }
            else if (playerHeadingStatus == PlayerHeadingStatus.down)
            {
                animation.SetBool("hurtFront", true);
            }
            else if (playerHeadingStatus == PlayerHeadingStatus.right)
            {
                animation.SetBool("hurtRight", true);
            }
            else if (playerHeadingStatus == PlayerHeadingStatus.left)
            {
              animation.SetBool("hurtLeft", true);
            }
        }
    }

    private float getHeading(Vector3 posInicial, Vector3 posFinal)
    {
        Vector2 direccio = new Vector2();
        direccio.x = posFinal.x - posInicial.x;
        direccio.y = posFinal.y - posInicial.y;

        // Atan2 gives degrees in the range -180 to 180, with 0 along +x and 90 along +y; for
        // example, a heading of (0, -3) gives -90.
        return Mathf.Atan2(direccio.y, direccio.x) * Mathf.Rad2Deg;
    }

    private void setHeading(float heading, bool idle)
    {
        // The idle case ignores the angle and shows the idle bool for the stored facing.
        if (idle)
        {
            resetAnimationHeading();

            if (playerHeadingStatus == PlayerHeadingStatus.up)
            {
                animation.SetBool("idleBack", true);
            }
            else if (playerHeadingStatus == PlayerHeadingStatus.down)
            {
                animation.SetBool("idleFront", true);
            }
            else if (playerHeadingStatus == PlayerHeadingStatus.right)
            {
                animation.SetBool("idleRight", true);
            }
            else if (playerHeadingStatus == PlayerHeadingStatus.left)
            {
                animation.SetBool("idleLeft", true);
            }

            return;
        }

        // Boundary angles are assigned as follows: 45 and -45 give right, 135 gives up, and -135
        // falls through to down. For example, 100 gives up and -90 gives down.
        if (heading <= 45 && heading >= -45)
        {
            resetAnimationHeading();
            animation.SetBool("moveRight", true);
            playerHeadingStatus = PlayerHeadingStatus.right;
        }
        else if (heading > 45 && heading <= 135)
        {
            resetAnimationHeading();
            animation.SetBool("moveUp", true);
            playerHeadingStatus = PlayerHeadingStatus.up;
        }
        else if (heading > 135 || heading < -135)
        {
            resetAnimationHeading();
            animation.SetBool("moveLeft", true);
            playerHeadingStatus = PlayerHeadingStatus.left;
        }
        else
        {
            resetAnimationHeading();
            animation.SetBool("moveDown", true);
            playerHeadingStatus = PlayerHeadingStatus.down;
        }
    }

    /// <summary>
    /// Clearing all twelve bools first means that only the single bool set afterwards stays true.
    /// </summary>
    private void resetAnimationHeading()
    {
        animation.SetBool("moveDown", false);
        animation.SetBool("moveUp", false);
        animation.SetBool("moveRight", false);
        animation.SetBool("moveLeft", false);
        animation.SetBool("idleBack", false);
        animation.SetBool("idleLeft", false);
        animation.SetBool("idleRight", false);
        animation.SetBool("idleFront", false);
        animation.SetBool("hurtBack", false);
        animation.SetBool("hurtLeft", false);
        animation.SetBool("hurtRight", false);
        animation.SetBool("hurtFront", false);
    }

    private void deadProcess()
    {
        // Loading by name requires a scene called MainMenu in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
}
