using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// Sits on a hand's controller and finds its XR device by characteristics, trying again while none
/// is found. menuPressedThisFrame is true only on the frame the menu button goes down.
/// </summary>
public class HandPresence : MonoBehaviour
{
    public InputDeviceCharacteristics controllerCharacteristics;
    public bool menuPressedThisFrame;

    private InputDevice targetDevice;
    private bool menuWasPressed = false;

    void Start()
    {
        TryInitialize();
    }

    void TryInitialize()
    {
        List<InputDevice> devices = new List<InputDevice>();
        InputDevices.GetDevicesWithCharacteristics(controllerCharacteristics, devices);
        if (devices.Count > 0)
        {
            targetDevice = devices[0];
        }
    }

    void Update()
    {
        if (!targetDevice.isValid)
        {
            TryInitialize();
        }

        bool menuPressed = false;
        targetDevice.TryGetFeatureValue(CommonUsages.menuButton, out menuPressed);
        menuPressedThisFrame = menuPressed && !menuWasPressed;
        menuWasPressed = menuPressed;
    }
}
