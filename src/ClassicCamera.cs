using UnityEngine;

public class ClassicCamera : MonoBehaviour
{
    public GameObject target;
    public float maxCameraTargetMove;
    private Vector3 currentFocusPoint;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindWithTag("MainBall");
        currentFocusPoint = Vector3.zero;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // The focus point follows the ball only partly on each axis, so the view stays near the
        // table centre.
        Vector3 target_position = new Vector3(target.transform.position.x * 0.5f, target.transform.position.y * 0.9f, target.transform.position.z * 0.4f);

        Vector3 target_move = target_position - currentFocusPoint;

        //Limit how fast the camera's target can 'travel' to its destination
        if (target_move.magnitude > maxCameraTargetMove * Time.deltaTime) {
            Vector3 target_move_max = new Vector3(
                target_move.normalized.x * maxCameraTargetMove * Time.deltaTime,
                target_move.normalized.y * maxCameraTargetMove * Time.deltaTime,
                target_move.normalized.z * maxCameraTargetMove * Time.deltaTime
                );

            currentFocusPoint += target_move_max;
        } else {
            currentFocusPoint += target_move;
        }

        transform.LookAt(currentFocusPoint);
    }
}
