/*
 * Drives a side-scrolling character on the X axis through a CharacterController. Update runs a
 * ground check, jump input, gravity and horizontal movement in that order. These steps share
 * isGrounded and fallSpeed. LateUpdate then turns the body to face the move direction and writes
 * an animator state from the isWalking, isJump and isRun flags set during Update.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    
    private CharacterController characterController;
    public float xSpeed;
    public bool isGrounded;
    public float gravity;
    public float height;
    private float fallSpeed;
    public float jumpSpeed;
    public float moveSpeed;
    public bool sprintEnabled;
    public float dMoveSpeed;
    public float SprintSpeed;
    public Animator postavaAnim;

    private float rotationY;

    public bool isWalking;
    public bool isJump;
    public bool isRun;

    // Start is called before the first frame update
    void Start()
    {
        UnityEngine.Cursor.lockState = CursorLockMode.Locked;
        postavaAnim = this.gameObject.GetComponentInChildren <Animator>();
        characterController = GetComponent<CharacterController>();
        dMoveSpeed = moveSpeed;

    }

    /// <summary>
    /// Faces 90 degrees for positive input and 270 for negative; zero input keeps the last facing.
    /// </summary>
    private void LateUpdate()
    {
        if (xSpeed > 0)
        {
            rotationY = 90f;
            transform.localEulerAngles = new Vector3(0, rotationY, 0);
        }

        if (xSpeed < 0)
        {
            rotationY = 270f;
            transform.localEulerAngles = new Vector3(0, rotationY, 0);
        }

        if (isRun == true)
        {
            postavaAnim.SetInteger("state", 3);
        }
        if (isJump == true)
        {

            postavaAnim.SetInteger("state", 2);
        }
        if (isWalking == true)
        {

            postavaAnim.SetInteger("state", 1);
            if (isRun == true)
            {

                postavaAnim.SetInteger("state", 3);
            }

        }


        else postavaAnim.SetInteger("state", 0);


        // These last writes decide the state the animator keeps this frame: jump (2) outranks run
        // (3), run outranks walk (1), otherwise idle (0).
        if (isJump == true)
        {
                postavaAnim.SetInteger("state", 2);
        }
        else
        if(isRun == true)
        {
            postavaAnim.SetInteger("state", 3);
        }
        else
        {
            if (isWalking == true)
            {
                postavaAnim.SetInteger("state", 1);             
            }
            if (isWalking == false)
            {
                postavaAnim.SetInteger("state", 0);              
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Grounding is checked first so Jump and Fall see this frame's result, and Move runs last.
        IsGrounded();
        Jump();
        Fall();
        Move();
    }


    void Move()
    {

        xSpeed = Input.GetAxis("Horizontal");

        if (xSpeed != 0)
        {
            // The Horizontal axis runs from -1 to 1, so input 0.5 at moveSpeed 6 moves 3 units per
            // second.
            characterController.Move(new Vector3(xSpeed, 0) * moveSpeed * Time.deltaTime);
            isWalking = true;
        }
        else
        {isWalking = false;}


        if (sprintEnabled)
        {
            if (Input.GetButton("Fire3"))
            {

                // Move has already used moveSpeed above, so a sprint change takes effect on the
                // next frame; dMoveSpeed, copied in Start, restores the walking speed.
                moveSpeed = SprintSpeed;
                isRun = true;

            }
            else
            {
                moveSpeed = dMoveSpeed;
                isRun = false;
            }
        }
        rotationY = rotationY * Time.deltaTime;

    }

    public void Jump()
    {
        if (isGrounded)
        {
            if (Input.GetButtonDown("Jump"))
            {
                // Negative fallSpeed means upward, since Fall moves the controller by -fallSpeed.
                fallSpeed = -jumpSpeed;
                isJump = true;
            }
            else
                isJump = false;
        }
    }

    void Fall()
    {
        if (!isGrounded)
        {
            // With jumpSpeed 10 and gravity 20, fallSpeed goes from -10 to 0 in half a second,
            // which is the top of the jump.
            fallSpeed += gravity * Time.deltaTime;
        }
        else
        {
            // Only downward speed is cleared when grounded, so a jump's negative speed set this
            // frame survives until the body lifts off.
            if (fallSpeed > 0)
                fallSpeed = 0;
        }

        characterController.Move(new Vector3(0, -fallSpeed) * Time.deltaTime);
    }

    void IsGrounded()
    {
        // The ray length is the controller height divided by height, e.g. 2 / 2 casts 1 unit down
        // from the pivot.
        if (Physics.Raycast(transform.position, -transform.up, characterController.height / height))
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
    }

}
