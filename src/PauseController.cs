/*
 * Toggles a pause from the left controller's menu button, freezing game time and placing the pause
 * canvas in front of the camera.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UIElements;

public class PauseController : MonoBehaviour
{
    public HandPresence leftHandPresence;
    public Canvas pauseCanvas;
    public bool pauseable = true;

    public Transform cameraTransform;

    private bool paused = false;

    public GameObject letftRayInteractor, rightRayInteractor;

    void Start()
    {
        pauseCanvas.enabled = paused;
    }

    void Update()
    {
        // Resuming ignores pauseable, so a paused game can always be resumed.
        if (leftHandPresence.menuPressedThisFrame)
        {
            if (paused == true)
            {
                ResumeGame();
            }
            else if (pauseable)
            {
                PauseGame();
            }
        }
    }

    public void PauseGame()
    {
        paused = true;
        pauseCanvas.enabled = true;
        Time.timeScale = 0;
        
        Debug.Log(cameraTransform);

        // The point 30 units along the view is dropped to eye height, so a camera pitched 30
        // degrees puts the canvas about 26 units away horizontally. The rotation faces the canvas
        // along that horizontal direction.
        Vector3 forward = cameraTransform.position + ((cameraTransform.forward) * 30);
        forward.y = cameraTransform.position.y;

        pauseCanvas.transform.position = forward;
        pauseCanvas.transform.rotation = Quaternion.LookRotation(forward - cameraTransform.position, Vector3.up);
    }

    public void ResumeGame()
    {
        paused = false;
        pauseCanvas.enabled = false;
        Time.timeScale = 1;
    }

    public void QuitToMainMenu()
    {
        // timeScale persists across scene loads, so resetting it first keeps the menu from
        // starting frozen.
        ResumeGame();
        Loader.Load(Loader.Scene.MainMenu);
    }
}
