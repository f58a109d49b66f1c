/*
 * Moves one rod's rigidbody each physics step: it slides along z and turns about the z axis, each
 * capped per step by its max speed times a scale. With StickControlled set, the slide follows
 * stickY as a speed; otherwise the rod also steps toward targetZtrans. stickX is the rotation
 * target, in -1 to 1 units of maxRotate degrees.
 */
using UnityEngine;

public class ClassicRodMover : MonoBehaviour
{

    public float maxMoveSpeed;
    public float maxRotateSpeed;
    public float maxMove;
    public float maxRotate;

    private bool stickControlled = false;

    protected Rigidbody rb;
    protected float stickY;
    protected float stickX;
    protected Vector2 controlStick;

    protected float lastRot;
    protected float targetZtrans;
    protected float moveSpeedScale = 1f;
    protected float rotateSpeedScale = 1f;

    public AudioClip swoshAudio;
    private AudioSource rodAudioSource;
    private float noSwoshSecs = 0.5f;
    private float noSwoshTimer = 0f;

    public bool StickControlled
    {
        get { return stickControlled; }
        set { stickControlled = value; }
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rodAudioSource = GetComponent<AudioSource>();
    }

    public void SetSticks(float x, float y)
    {
        stickX = x;
        stickY = y;
    }

    public void SetRodTargetTrans(float z_trans)
    {
        targetZtrans = z_trans;
    }

    public void SetRodTargetRot(float x_rot)
    {
        stickX = x_rot;
    }

    public void SetMoveSpeedScale(float s) {
        moveSpeedScale = s;
    }

    public void SetRotateSpeedScale(float s) {
        rotateSpeedScale = s;
    }

    void FixedUpdate()
    {
        //Slide Updates
        Vector3 rod_location = rb.position + new Vector3(0, 0, stickY * maxMoveSpeed * Time.deltaTime * moveSpeedScale);

        //This happens in non-stick control
        if(!stickControlled) {
            // Example: with target 1, the rod at 0, maxMoveSpeed 2, a step of 0.02 and scale 0.5,
            // the cap is 0.02, so the rod moves 0.02 this step.
            float delta_trans = targetZtrans - rod_location[2];
            if(delta_trans > maxMoveSpeed * Time.deltaTime * moveSpeedScale) { delta_trans = maxMoveSpeed * Time.deltaTime * moveSpeedScale; }
            if(delta_trans < -maxMoveSpeed * Time.deltaTime * moveSpeedScale) { delta_trans = -maxMoveSpeed * Time.deltaTime * moveSpeedScale; }
            
            rod_location[2] += delta_trans;
        }

        // Both modes end clamped to plus or minus maxMove.
        if (rod_location[2] > maxMove) { 
            rod_location[2] = maxMove; 
        } 
        if (rod_location[2] < -maxMove) { 
            rod_location[2] = -maxMove; 
        }

        rb.MovePosition(rod_location);

        //Rotational Updates
        float rotTarget = stickX;
        float delta = lastRot - rotTarget;
        float speedMod = (Time.deltaTime * maxRotateSpeed * rotateSpeedScale);



        // Example: lastRot 0, target 1, step 0.02, maxRotateSpeed 5 and scale 1 give speedMod 0.1,
        // so the rod turns to 0.1. Only turns toward higher values play the swoosh, at most once
        // every 0.5 seconds.
        if (delta < -speedMod)
        {
            rotTarget = lastRot + speedMod;
            if(noSwoshTimer <= 0f) {
                rodAudioSource.PlayOneShot(swoshAudio);
                noSwoshTimer = noSwoshSecs;
            }
        }
        else if (delta > speedMod)
        {
            rotTarget = lastRot - speedMod;
        }

        if(noSwoshTimer > 0f) {
            noSwoshTimer -= Time.deltaTime;
        }


        lastRot = rotTarget;

        // Sets the whole rotation, about z only, from the rate-limited value.
        Quaternion targetRotation = Quaternion.AngleAxis(rotTarget * maxRotate, Vector3.forward);
        rb.MoveRotation(targetRotation);
    }
}
