/*
 * Drives a bug that chases the player by timed impulses and detours around crates. Start schedules
 * PinkBugAI every aiLevel seconds. Each tick writes targetPosition and pushes once toward it, and
 * FixedUpdate uses that same position on every physics step for facing and a speed cap.
 * OnTriggerEnter2D sets flags that the next tick consumes: a pause when another enemy is nearer
 * the target, a one-push detour to a fixed waypoint near a crate, and death on water. Its Animator
 * parameters are named mov* and dead*.
 */
using UnityEngine;

public class PinkBugBehaviour : MonoBehaviour
{

    /// <summary>
    /// Start replaces any value set in the Inspector with the result of GameObject.Find("Player").
    /// </summary>
    public GameObject player;
    /// <summary>
    /// Impulse strength per tick. The direction is normalized first.
    /// </summary>
    public float maxForce;
    /// <summary>
    /// Speed cap applied in FixedUpdate by rescaling velocity.
    /// </summary>
    public float maxSpeed;
    /// <summary>
    /// Seconds between PinkBugAI calls.
    /// </summary>
    public float aiLevel;
    public AudioClip pinkBugCrash;
    public AudioClip splash;
    Animator anim;
    Rigidbody2D rigidBody2D;
    /// <summary>
    /// Set by the AI tick and read by FixedUpdate. Holds either the player's position or a crate
    /// waypoint.
    /// </summary>
    Vector3 targetPosition;

    /// <summary>
    /// A false value costs one AI tick, because that tick restores it and skips the push.
    /// </summary>
    bool movementAvailable;
    bool avoidingCrate;
    bool alive;
    /// <summary>
    /// Makes the death steps in FixedUpdate run only once.
    /// </summary>
    bool dying;

    AudioSource audioSource;

    private enum BugHeadingStatus { up, down, right, left };
    BugHeadingStatus bugHeadingStatus;

    /// <summary>
    /// Maps crate collider names to waypoints.
    /// </summary>
    private enum CrateSide { crateUpUp, crateUpLeft, crateUpDown, crateUpRight, crateDownUp, crateDownLeft, crateDownDown, crateDownRight };
    CrateSide crateSide;


    // Start is called before the first frame update
    void Start()
    {
        bugHeadingStatus = BugHeadingStatus.down;
        // Fallback crate side when a collider name matches none of the expected names.
        crateSide = CrateSide.crateDownDown;
        alive = true;
        player = GameObject.Find("Player");
        rigidBody2D = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        movementAvailable = true;
        avoidingCrate = false;

        // First call after one second, then every aiLevel seconds, invoked by method name.
        InvokeRepeating("PinkBugAI", 1.0f, aiLevel);

    }

    void Awake() {

        // Awake runs before Start, so the audio source is set before the AI is scheduled.
        audioSource = GetComponent<AudioSource>();

    }

    void PinkBugAI() {

        // alive is not read here. After death, FixedUpdate sets the velocity to zero on each
        // physics step.
        if ((!avoidingCrate) && (movementAvailable)) {
            acquireTarget();
            moveToTarget();
        } else {
            // The pause is checked before the detour. When both flags are set, the detour waits
            // one more tick.
            if (!movementAvailable) {
                movementAvailable = true;
                return;
            }

            if (avoidingCrate) {
                avoidingCrateMovement();
                moveToTarget();
                // Cleared after one push, so the following tick chases the player again.
                avoidingCrate = false;
            }
        }
    }

    void acquireTarget() {

        targetPosition = player.transform.position;

    }

    //logica de movimento, avanço do objeto para a posição na tela
    void moveToTarget() {

        // Pushes with maxForce toward the target. The push is zero when the bug is on its target,
        // since normalizing a zero vector gives zero.
        if (movementAvailable) 
            rigidBody2D.AddForce((targetPosition - rigidBody2D.transform.position).normalized * maxForce, ForceMode2D.Impulse);

    }

    private void FixedUpdate()
    {

        if (alive) {

            // Facing uses targetPosition, the target of the last AI tick: the player or a crate
            // waypoint.
            float desiredHeading = getHeading(this.transform.position, targetPosition);

            setHeading(desiredHeading);

            // Example: velocity (6, 8) with maxSpeed 5 is rescaled to (3, 4), keeping its
            // direction.
            if (rigidBody2D.velocity.magnitude > maxSpeed) {

                rigidBody2D.velocity = rigidBody2D.velocity.normalized * maxSpeed;

            }


        } else {

            rigidBody2D.velocity = new Vector2(0.0f, 0.0f);
            // It is held still every step; the splash, death bool and destroy come only once.
            if (dying)
                return;
            dying = true;
            // The splash plays at volume 0.05, half the 0.1 used for the crash sound.
            audioSource.PlayOneShot(splash, 0.05f);
            DeadAnimation();
            // The 0.8-second delay lets the splash and the death pose play before removal.
            Invoke("DestroyObject", 0.8f);

        }
    }

    /// <summary>
    /// Both distances are measured to this bug's own target. Example: this bug 5 away and the other
    /// enemy 3 away sets false; equal distances also set false.
    /// </summary>
    void checkMovementAvailable(Collider2D other) {

        float distBug = Vector3.Distance(this.transform.position, targetPosition);
        float distEnemy = Vector3.Distance(other.transform.position, targetPosition);

        if (distBug >= distEnemy)
            movementAvailable = false;
        else
            movementAvailable = true;

    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        // Tags are tested first, so the Player name check runs only for objects with none of these
        // three tags.
        if (other.gameObject.CompareTag("Enemy")) {
           
            checkMovementAvailable(other);

        } else if (other.gameObject.CompareTag("Water")) {

            alive = false;

        } else if (other.gameObject.CompareTag("Crate")) {

            // Logged for every crate collider, whichever side it is.
            Debug.Log("Colision Crate Up");

            // An unmatched collider name leaves crateSide unchanged.
            avoidingCrate = true;

            if (other.name == "CrateUpColD")
                crateSide = CrateSide.crateUpDown;
            if (other.name == "CrateUpColU")
                crateSide = CrateSide.crateUpUp;
            if (other.name == "CrateUpColL")
                crateSide = CrateSide.crateUpLeft;
            if (other.name == "CrateUpColR")
                crateSide = CrateSide.crateUpRight;

            if (other.name == "CrateDownColD")
                crateSide = CrateSide.crateDownDown;
            if (other.name == "CrateDownColU")
                crateSide = CrateSide.crateDownUp;
            if (other.name == "CrateDownColL")
                crateSide = CrateSide.crateDownLeft;
            if (other.name == "CrateDownColR")
                crateSide = CrateSide.crateDownRight;

        } else if (other.gameObject.name.Equals("Player")) {

            audioSource.PlayOneShot(pinkBugCrash, 0.1f);

        }

    }

    /// <summary>
    /// Degrees from -180 to 180 for the offset from start to end, with z ignored. Equal points give
    /// 0, which reads as right.
    /// </summary>
    float getHeading(Vector3 start, Vector3 end) {

        Vector2 dir;
        dir.x = end.x - start.x;
        dir.y = end.y - start.y;

        return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

    }

    void setHeading(float heading) {

        
        // Right covers -45 to 45 inclusive, up covers above 45 to 135, left covers beyond ±135,
        // and down takes the rest. Example: exactly -135 falls to down.
        if ((heading <= 45f) && (heading >= -45f)) {

            bugHeadingStatus = BugHeadingStatus.right;
            // All movement and death bools are cleared before one is set.
            resetAnimationHeading();
            anim.SetBool("movRight",true);

        } else if ((heading > 45f) && (heading <= 135f)) {

            bugHeadingStatus = BugHeadingStatus.up;
            resetAnimationHeading();
            anim.SetBool("movUp", true);

        } else if ((heading > 135f) || (heading < -135f)) {

            bugHeadingStatus = BugHeadingStatus.left;
            resetAnimationHeading();
            anim.SetBool("movLeft", true);

        } else {

            bugHeadingStatus = BugHeadingStatus.down;
            resetAnimationHeading();
            anim.SetBool("movDown", true);

        }
    }


    //movimento especial caso o bug se aproxima de uma das caixas
    //direciona os bugs de acordo com o lado das caixas em que o bug se aproximou
    void avoidingCrateMovement() {

        // Repeats the caller's check. It always passes from PinkBugAI, which calls this method
        // only in its avoidingCrate branch.
        if (avoidingCrate) {

            // All eight sides have a case, so target is always replaced.
            Vector3 target = Vector3.zero;

            switch (crateSide) {

                case CrateSide.crateUpDown:
                    target.x = 9.5f;
                    target.y = 2f;
                    target.z = 0.0f;
                    break;

                case CrateSide.crateUpLeft:
                    target.x = 6.65f;
                    target.y = 4.9f;
                    target.z = 0.0f;
                    break;

                case CrateSide.crateUpRight:
                    target.x = 13.40f;
                    target.y = 4.8f;
                    target.z = 0.0f;
                    break;

                case CrateSide.crateUpUp:
                    target.x = 9.5f;
                    target.y = 7f;
                    target.z = 0.0f;
                    break;

                case CrateSide.crateDownDown:
                    target.x = -7.3f;
                    target.y = -6.3f;
                    target.z = 0.0f;
                    break;

                case CrateSide.crateDownLeft:
                    target.x = -10.8f;
                    target.y = -3.5f;
                    target.z = 0.0f;
                    break;

                case CrateSide.crateDownRight:
                    target.x = -4.5f;
                    target.y = -3.5f;
                    target.z = 0.0f;
                    break;

                case CrateSide.crateDownUp:
                    target.x = -7.1f;
                    target.y = -1f;
                    target.z = 0.0f;
                    break;

            }

            // Storing the waypoint makes both the push and FixedUpdate's facing aim at it.
            targetPosition = target;
            float desiredHeading = getHeading(this.transform.position, target);
            setHeading(desiredHeading);

        }
    }

    /// <summary>
    /// The death pose follows the last facing chosen by setHeading.
    /// </summary>
    void DeadAnimation() {

        resetAnimationHeading();
        if(bugHeadingStatus == BugHeadingStatus.down)
            anim.SetBool("deadDown",true);
        else if (bugHeadingStatus == BugHeadingStatus.up)
            anim.SetBool("deadUp", true);
        else if (bugHeadingStatus == BugHeadingStatus.left)
            anim.SetBool("deadLeft", true);
        else if (bugHeadingStatus == BugHeadingStatus.right)
            anim.SetBool("deadRight", true);

    }

    /// <summary>
    /// Called by name through Invoke from FixedUpdate.
    /// </summary>
    void DestroyObject() {

        Destroy(this.gameObject);

    }

    /// <summary>
    /// These names must match the Animator controller's parameters.
    /// </summary>
    void resetAnimationHeading() {

        anim.SetBool("movDown", false);
        anim.SetBool("movUp", false);
        anim.SetBool("movRight", false);
        anim.SetBool("movLeft", false);
        anim.SetBool("deadDown", false);
        anim.SetBool("deadLeft", false);
        anim.SetBool("deadRight", false);
        anim.SetBool("deadUp", false);

    }

}
