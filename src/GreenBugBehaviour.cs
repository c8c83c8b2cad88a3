/*
 * Drives an enemy bug that chases either the player or another bug by applying physics impulses.
 * Start schedules GreenBugAI to repeat every aiLevel seconds. Each tick picks a target, stores it
 * in targetPosition and applies one impulse toward it. FixedUpdate reads the same targetPosition
 * on every physics step to pick one of four facing animations and to cap speed. Trigger contacts
 * set flags that the next tick consumes: a nearer enemy pauses the bug for one tick, a crate swaps
 * the target for a fixed waypoint once, and water marks the bug dead so FixedUpdate stops it,
 * animates its death and destroys it.
 */
using UnityEngine;

public class GreenBugBehaviour : MonoBehaviour
{

    GameObject player;
    GameObject magneticBug;
    /// <summary>
    /// Size of the impulse each AI tick applies. The direction is normalized, so distance to the
    /// target does not scale the push.
    /// </summary>
    public float maxForce;
    /// <summary>
    /// Speed cap that FixedUpdate enforces by rescaling velocity, not by limiting force.
    /// </summary>
    public float maxSpeed;
    /// <summary>
    /// Radius within which the bug goes to magneticBug instead of the player, provided the player
    /// is not nearer.
    /// </summary>
    public float magneticDistance;
    /// <summary>
    /// Seconds between AI ticks, passed to InvokeRepeating in Start as the repeat rate.
    /// </summary>
    public float aiLevel;
    public AudioClip greenBugCrash;
    public AudioClip splash;
    Animator anim;
    Rigidbody2D rigidBody2D;
    /// <summary>
    /// Written by the AI tick and read by FixedUpdate, so facing follows whichever target was
    /// chosen last.
    /// </summary>
    Vector3 targetPosition;
    AudioSource audioSource;

    /// <summary>
    /// Cleared when a trigger finds another enemy at least as close to this bug's target. The next
    /// tick sets it back and skips its push, so the bug waits one tick.
    /// </summary>
    bool movementAvailable;
    bool avoidingCrate;
    /// <summary>
    /// alive goes false on water contact. dying makes the death steps in FixedUpdate run only once.
    /// </summary>
    bool alive;
    bool dying;

    /// <summary>
    /// Recomputed at the start of every live AI tick.
    /// </summary>
    bool followMagnetic;

    private enum BugHeadingStatus { up, down, right, left };
    BugHeadingStatus bugHeadingStatus;

    /// <summary>
    /// One value per crate collider name matched in OnTriggerEnter2D. avoidingCrateMovement maps
    /// each value to a waypoint.
    /// </summary>
    private enum CrateSide { crateUpUp, crateUpLeft, crateUpDown, crateUpRight, crateDownUp, crateDownLeft, crateDownDown, crateDownRight };
    CrateSide crateSide;


    // Start is called before the first frame update
    void Start()
    {
        bugHeadingStatus = BugHeadingStatus.down;
        crateSide = CrateSide.crateDownDown;
        alive = true;
        // GameObject.Find returns null when no object has the name, so magneticBug may be null.
        // GreenBugAI tests for that.
        player = GameObject.Find("Player");
        rigidBody2D = GetComponent<Rigidbody2D>();
        magneticBug = GameObject.Find("MagneticBug1");
        anim = GetComponent<Animator>();
        movementAvailable = true;
        avoidingCrate = false;
        followMagnetic = false;

        // The first tick comes one second after Start, then one every aiLevel seconds. The method
        // is called by its name.
        InvokeRepeating("GreenBugAI", 1.0f, aiLevel);

    }

    void Awake() {

        // Awake runs before Start, so the audio source is fetched before the AI is scheduled.
        audioSource = GetComponent<AudioSource>();

    }

    void GreenBugAI() {

        if (alive) {
            
            if (magneticBug != null) {
                // The bug follows the magnetic bug only when it exists, is no farther away than
                // the player, and is within magneticDistance. Example: player 6 away, magnetic bug
                // 4 away, magneticDistance 5 gives true; with magneticDistance 3 it gives false.
                // Once the magnetic bug is destroyed, Unity's null comparison reports it as null
                // and the bug chases the player again.
                float magneticDist = Vector3.Distance(this.transform.position, magneticBug.transform.position);
                float playerDist = Vector3.Distance(this.transform.position, player.transform.position);
                if (playerDist >= magneticDist) {
                    if (magneticDist <= magneticDistance) {
                        followMagnetic = true;
                    } else {
                        followMagnetic = false;
                    }
                } else {
                    followMagnetic = false;
                }
            } else {
                followMagnetic = false;
            }
                        

            // On this path avoidingCrate and movementAvailable are neither read nor reset.
            // moveToTarget still withholds the push while movementAvailable is false.
            if (followMagnetic) {

                acquireMagneticTarget();
                moveToTarget();

            } else {
                if ((!avoidingCrate) && (movementAvailable)) {
                    acquireTarget();
                    moveToTarget();
                } else {
                    // The pause is checked first. If both flags are set, this tick only restores
                    // movement and the crate detour runs on the next tick.
                    if (!movementAvailable) {
                        movementAvailable = true;
                        return;
                    }

                    if (avoidingCrate) {
                        avoidingCrateMovement();
                        moveToTarget();
                        // The detour lasts one push, because the next normal tick replaces the
                        // waypoint with the player's position.
                        avoidingCrate = false;
                    }
                }
            }
        }
    }


    void acquireMagneticTarget() {

        targetPosition = magneticBug.transform.position;

    }

    void acquireTarget() {

        targetPosition = player.transform.position;

    }

    //logica de movimento, avanço do objeto para a posição na tela
    void moveToTarget() {

         // A bug already on its target gets a zero push, since normalizing a zero vector gives
         // zero.
         if (movementAvailable && alive)
            rigidBody2D.AddForce((targetPosition - rigidBody2D.transform.position).normalized * maxForce, ForceMode2D.Impulse);

    }

    private void FixedUpdate()
    {

        if (alive) {

            // Facing is recomputed on every physics step, so it turns as the bug passes its target
            // between AI ticks.
            float desiredHeading = getHeading(this.transform.position, targetPosition);

            setHeading(desiredHeading);

            // Scales the velocity down while keeping its direction. Example: (6, 8) with maxSpeed
            // 5 becomes (3, 4).
            if (rigidBody2D.velocity.magnitude > maxSpeed) {

                rigidBody2D.velocity = rigidBody2D.velocity.normalized * maxSpeed;

            }


        } else {

            // Holds the body still while the death animation plays.
            rigidBody2D.velocity = new Vector2(0.0f, 0.0f);
            // It is held still every step; the splash, death bool and destroy come only once.
            if (dying)
                return;
            dying = true;
            audioSource.PlayOneShot(splash,0.1f);
            DeadAnimation();
            // The 0.8-second delay leaves time for the splash and the death pose.
            Invoke("DestroyObject", 0.8f);

        }
    }

    /// <summary>
    /// Both distances are measured to this bug's own target, not to the other bug's target.
    /// Example: this bug 5 away and the other enemy 3 away gives false, which causes a one-tick
    /// pause. Equal distances also pause.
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

        // Tags are tested before the name, so an object with any of these three tags never reaches
        // the Player name check.
        if (other.gameObject.CompareTag("Enemy")) {
           
            checkMovementAvailable(other);

        } else if (other.gameObject.CompareTag("Water")) {

            alive = false;

        } else if (other.gameObject.CompareTag("Crate")) {

            // A crate collider whose name matches none of these keeps the previous crateSide,
            // which starts as crateDownDown.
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

            // Contact with the player only plays a sound; no state changes.
            audioSource.PlayOneShot(greenBugCrash, 0.1f);

        }

    }

    /// <summary>
    /// Returns degrees from -180 to 180 and ignores z. 0 points right and 90 points up. Equal
    /// points give 0, which reads as right.
    /// </summary>
    float getHeading(Vector3 start, Vector3 end) {

        Vector2 dir;
        dir.x = end.x - start.x;
        dir.y = end.y - start.y;

        return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

    }

    void setHeading(float heading) {

        
        // Right covers -45 to 45 inclusive, up covers above 45 to 135, left covers beyond ±135,
        // and down takes the rest. Example: an offset of (-1, -1) gives exactly -135, which falls
        // to down.
        if ((heading <= 45f) && (heading >= -45f)) {

            bugHeadingStatus = BugHeadingStatus.right;
            // Every movement and death bool is cleared before one is set.
            resetAnimationHeading();
            anim.SetBool("MoveRight",true);

        } else if ((heading > 45f) && (heading <= 135f)) {

            bugHeadingStatus = BugHeadingStatus.up;
            resetAnimationHeading();
            anim.SetBool("MoveUp", true);

        } else if ((heading > 135f) || (heading < -135f)) {

            bugHeadingStatus = BugHeadingStatus.left;
            resetAnimationHeading();
            anim.SetBool("MoveLeft", true);

        } else {

            bugHeadingStatus = BugHeadingStatus.down;
            resetAnimationHeading();
            anim.SetBool("MoveDown", true);

        }
    }


    //movimento especial caso o bug se aproxima de uma das caixas
    //direciona os bugs de acordo com o lado das caixas em que o bug se aproximou
    void avoidingCrateMovement() {

        // All eight crateSide values have a case, so a waypoint is always assigned.
        Vector3 target = Vector3.zero;

        switch (crateSide) {

            case CrateSide.crateUpDown:
                target.x = 9.5f;
                target.y = 0f;
                target.z = 0.0f;
                break;

            case CrateSide.crateUpLeft:
                target.x = 6.65f;
                target.y = 0f;
                target.z = 0.0f;
                break;

            case CrateSide.crateUpRight:
                target.x = 13.40f;
                target.y = 0f;
                target.z = 0.0f;
                break;

            case CrateSide.crateUpUp:
                target.x = 9.5f;
                target.y = 7f;
                target.z = 0.0f;
                break;

            case CrateSide.crateDownDown:
                target.x = -7.3f;
                target.y = -7f;
                target.z = 0.0f;
                break;

            case CrateSide.crateDownLeft:
                target.x = -10.8f;
                target.y = 0f;
                target.z = 0.0f;
                break;

            case CrateSide.crateDownRight:
                target.x = -4.5f;
                target.y = 0;
                target.z = 0.0f;
                break;

            case CrateSide.crateDownUp:
                target.x = -7.1f;
                target.y = 0f;
                target.z = 0.0f;
                break;

        }

        // Storing the waypoint lets moveToTarget push toward it and lets FixedUpdate face it.
        targetPosition = target;
        float desiredHeading = getHeading(this.transform.position, target);
        setHeading(desiredHeading);

    
    }

    /// <summary>
    /// The death pose follows the last facing set by setHeading. The reset clears the movement bool
    /// first.
    /// </summary>
    void DeadAnimation() {

        resetAnimationHeading();
        if(bugHeadingStatus == BugHeadingStatus.down)
            anim.SetBool("DeadFront",true);
        else if (bugHeadingStatus == BugHeadingStatus.up)
            anim.SetBool("DeadBack", true);
        else if (bugHeadingStatus == BugHeadingStatus.left)
            anim.SetBool("DeadLeft", true);
        else if (bugHeadingStatus == BugHeadingStatus.right)
            anim.SetBool("DeadRight", true);

    }

    /// <summary>
    /// Called by name through Invoke from FixedUpdate.
    /// </summary>
    void DestroyObject() {

        Destroy(this.gameObject);

    }

    /// <summary>
    /// These parameter names must match the Animator controller.
    /// </summary>
    void resetAnimationHeading() {

        anim.SetBool("MoveDown", false);
        anim.SetBool("MoveUp", false);
        anim.SetBool("MoveRight", false);
        anim.SetBool("MoveLeft", false);
        anim.SetBool("DeadFront", false);
        anim.SetBool("DeadLeft", false);
        anim.SetBool("DeadRight", false);
        anim.SetBool("DeadBack", false);

    }

}
