/*
 * Drives a humanoid Animator's head look-at and hand IK toward assigned scene transforms at full
 * weight on every IK pass.
 */
using UnityEngine;

public class HumanoidIK : MonoBehaviour
{
   
    private Animator animator;

    public Transform LookPosition;

    public Transform leftHandIKtarg;
    public Transform rightHandIKtarg;


    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

  
    /// <summary>
    /// Unity calls this during the Animator's IK pass, which needs IK Pass enabled on the layer.
    /// Weights are set fresh on each call, and a null target skips that goal's setup.
    /// </summary>
    void OnAnimatorIK()
    {
        if (LookPosition != null)
        {
            animator.SetLookAtWeight(1);
            animator.SetLookAtPosition(LookPosition.position);
        }

        if(leftHandIKtarg != null)
        {
            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1.0f);
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1.0f);
            animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandIKtarg.position);
            animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandIKtarg.rotation);
        }
        
        if(rightHandIKtarg != null)
        {
            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1.0f);
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1.0f);
            animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandIKtarg.position);
            animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandIKtarg.rotation);
        }
    }
}
