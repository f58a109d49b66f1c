using UnityEngine;

public class CircularMovement : MonoBehaviour
{

    public Transform parentTransform = null;
    Vector3 offset;
    public float xMove;
    public float zMove;
    public float moveSpeed;

    // Start is called before the first frame update
    void Start()
    {
        // The offset is taken once, so the orbit is centred on the starting position relative to
        // the parent, even when the parent moves.
        offset = parentTransform.position - transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Traces an ellipse with radii xMove and zMove, one lap every 2π / moveSpeed seconds.
        Vector3 newPos = -offset + parentTransform.position + new Vector3(
            xMove * Mathf.Sin(Time.timeSinceLevelLoad * moveSpeed), 0f, zMove * Mathf.Cos(Time.timeSinceLevelLoad * moveSpeed));
        Debug.Log(newPos);
        transform.position = newPos;
    }
}
