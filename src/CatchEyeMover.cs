using UnityEngine;

public class CatchEyeMover : MonoBehaviour
{
    public float spinSpeed = 3f;
    public float spinAmount = 1f;
    public Vector3 spinAxis = Vector3.up;
    public float growSpeed = 9f;
    public float extraGrowScale = 0.02f;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rotate is applied every frame, so the sine makes the object rock back and forth about
        // spinAxis instead of turning steadily.
        transform.Rotate(spinAxis * Mathf.Sin(Time.timeSinceLevelLoad * spinSpeed) * spinAmount);
        // Scale swings between 1 - extraGrowScale and 1 + extraGrowScale, e.g. 0.98 to 1.02 with
        // the defaults.
        transform.localScale = Vector3.one + Vector3.one * Mathf.Sin(Time.timeSinceLevelLoad * growSpeed) * extraGrowScale;
    }
}
