/*
 * Toggles a table-moving mode: it swaps a menu screen for the move screen, shows the three axis
 * handles, and while active passes the table's height to the opponent each frame.
 */
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;

public class TableMover : MonoBehaviour
{
    public GameObject xMoverHandle;
    public GameObject yMoverHandle;
    public GameObject zMoverHandle;
    public GameObject moveScreen;

    public float maxMoveX;
    public float maxMoveY;

    public OpponentManager oppToMove;

    GameObject previousMenuScreen;

    bool moveEnabled;
    Vector3 StartPosition;

    // Start is called before the first frame update
    void Start()
    {
        StartPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        HandleSetActive(false);
        moveScreen.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (moveEnabled)
        {
            // Sent every frame while moving, so the opponent's feet follow the table height.
            oppToMove.UpdateFeet(transform.position.y);
        }
    }

    public void StartMover(GameObject screen)
    {
        // StopMover reactivates this saved screen, so StartMover must run first.
        previousMenuScreen = screen;
        previousMenuScreen.SetActive(false);

        moveEnabled = true;

        moveScreen.SetActive(true);
        HandleSetActive(true);

        // The move screen takes the hidden screen's place.
        moveScreen.transform.position = previousMenuScreen.transform.position;
    }

    public void StopMover()
    {
        moveEnabled = false;
        HandleSetActive(false);

        previousMenuScreen.SetActive(true);

        moveScreen.SetActive(false);
    }

    void HandleSetActive(bool activeValue)
    {
        xMoverHandle.active = activeValue;
        yMoverHandle.active = activeValue;
        zMoverHandle.active = activeValue;
    }
}
