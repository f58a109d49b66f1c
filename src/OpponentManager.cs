/*
 * Animates an opponent character at the table. Each frame it slides two hand IK targets toward rod
 * handles chosen by the ball's x position. During the IK pass it pins the hands and head to those
 * targets with a weight that fades in while the ball is in play and fades out otherwise. Public
 * methods fire Animator triggers for game events and set the character's height. The ball and the
 * hand and handle transforms must be assigned before Update runs.
 */
using UnityEngine;


[RequireComponent(typeof(Animator))]
public class OpponentManager : MonoBehaviour
{
    public Animator OpponentAnimator;
    public Transform ballTransform;
    public ClassicBall ball;
    public Transform handIK1;
    public Transform handIK2;
    public Vector3 ikOffset;
    public Transform footLeftIK;
    public Transform footRightIK;

    public Transform handle1Transform;
    public Transform handle2Transform;
    public Transform handle3Transform;
    public Transform handle4Transform;

    public float floorOffset;
    
    public float ikMoveSpeed;

    private float ikWeight;
    public float ikTransSpeed;


    void Start()
    {
        OpponentAnimator = GetComponent<Animator>();
    }

    /// <summary>
    /// The ball's x is compared with handle3 first and then handle2, so three bands pick the handle
    /// pairs. For example, a ball with x below handle3's x sends the hands to handles 2 and 4.
    /// </summary>
    void Update()
    {
        // check center of field
        // sides on far side: 1
        // side closer to camera is 2, side farther from camera is 3

        if(ball.transform.position.x < handle3Transform.position.x)
        {
            MoveTransformTowardsTarget(handIK1, handle2Transform);
            MoveTransformTowardsTarget(handIK2, handle4Transform);
        }
        else if(ball.transform.position.x < handle2Transform.position.x)
        {
            MoveTransformTowardsTarget(handIK1, handle2Transform);
            MoveTransformTowardsTarget(handIK2, handle3Transform);
        }
        else
        {
            MoveTransformTowardsTarget(handIK1, handle1Transform);
            MoveTransformTowardsTarget(handIK2, handle3Transform);
        }
    }

    // move IK transform towards target, limiting to ikMoveSpeed
    void MoveTransformTowardsTarget(Transform tr, Transform ta)
    {
        // The target point is ta.position minus ikOffset, because subtracting this difference from
        // tr.position lands exactly there.
        Vector3 vecDiff = tr.position - ta.position + ikOffset;
        // The step is capped at ikMoveSpeed per second. With speed 2 and a 0.02 s frame, each step
        // allows 0.04 units, so a 0.1 gap closes over three frames.
        if (vecDiff.magnitude > ikMoveSpeed * Time.deltaTime)
        {
            vecDiff = vecDiff.normalized * ikMoveSpeed * Time.deltaTime;
        }

        tr.position = tr.position - vecDiff;

    }

    public void UpdateFeet(float tableMoveHeight)
    {
        // Translate uses local space, so the shift is along the object's own y axis by the gap
        // between its world height and tableMoveHeight.
        float transDist = transform.position.y - tableMoveHeight;

        if (Mathf.Abs(transDist) > 0)
        {
            transform.Translate(0, -transDist, 0);
        }
    }

    // OnAnimatorIK is called by Unitys animation system
    void OnAnimatorIK(int layerIndex)
    {
        if (OpponentAnimator)
        {
            if (ball.currentState == ClassicBall.ballState.inPlay)
            {
                // The weight ramps between 0 and 1 at ikTransSpeed per second, so a speed of 2
                // blends in or out over half a second instead of snapping.
                ikWeight += ikTransSpeed * Time.deltaTime;
                if (ikWeight > 1.0f)
                {
                    ikWeight = 1.0f;
                }
            }
            else
            {
                if (ikWeight > 0)
                {
                    ikWeight -= ikTransSpeed * Time.deltaTime;
                    if (ikWeight < 0)
                    {
                        ikWeight = 0.0f;
                    }
                }
            }

            // At zero weight no IK is set, so the animation plays unaltered.
            if (ikWeight > 0)
            {

                if (ballTransform != null)
                {
                    OpponentAnimator.SetLookAtWeight(ikWeight);
                    OpponentAnimator.SetLookAtPosition(ballTransform.position);
                }

                OpponentAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand, ikWeight);
                OpponentAnimator.SetIKRotationWeight(AvatarIKGoal.LeftHand, ikWeight);
                OpponentAnimator.SetIKPosition(AvatarIKGoal.LeftHand, handIK1.position);
                OpponentAnimator.SetIKRotation(AvatarIKGoal.LeftHand, handIK1.rotation);

                OpponentAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, ikWeight);
                OpponentAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand, ikWeight);
                OpponentAnimator.SetIKPosition(AvatarIKGoal.RightHand, handIK2.position);
                OpponentAnimator.SetIKRotation(AvatarIKGoal.RightHand, handIK2.rotation);
            }
        }
    }

    public void StartGame()
    {
        OpponentAnimator.SetTrigger("gameStarted");
    }

    public void ScoredGoal()
    {
        OpponentAnimator.SetTrigger("scoredGoal");
    }

    public void ConcededGoal()
    {
        OpponentAnimator.SetTrigger("conceededGoal");
    }

    public void OpponentWon()
    {
        OpponentAnimator.SetTrigger("OpponentWon");
    }

    public void OpponentLost()
    {
        OpponentAnimator.SetTrigger("OpponentLost");
    }
}
