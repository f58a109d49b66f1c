/*
 * Reads the menu's AI, level and time choices into static PlayerData fields, then starts the
 * matching scene through Loader, which shows the loading screen first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public Dropdown blueTeamAIDropdown;
    public Dropdown redTeamAIDropdown;
    public Dropdown levelDropdown;
    public Slider timeSlider;

    // called by pause menu indirectly to start the main menu
    public void ResetMainMenu()
    {
        Loader.Load(Loader.Scene.MainMenu);
    }

    // called from Start Button
    public void StartGame()
    {
        // Each AI choice is stored as the dropdown's visible label text, not its index.
        PlayerData.blueTeamAI = this.blueTeamAIDropdown.options[this.blueTeamAIDropdown.value].text;
        PlayerData.redTeamAI = this.redTeamAIDropdown.options[this.redTeamAIDropdown.value].text;
        Debug.Log("PlayerData.blueTeamAI  " + PlayerData.blueTeamAI);
        // The slider value is taken as minutes, so a value of 3 gives 180 seconds.
        PlayerData.timeLimitSecs = this.timeSlider.value * 60f;

        // Levels are matched by label text, so an option whose label matches no case falls to the
        // default case, logs, and loads nothing.
        switch (levelDropdown.options[levelDropdown.value].text)
        {
            case "Lobby":
                Loader.Load(Loader.Scene.TouchTest1);
                break;
            case "Wild West":
                Loader.Load(Loader.Scene.WildWestTB2);
                break;
            case "Skate Park":
                Loader.Load(Loader.Scene.SkateTB2);
                break;
            case "Viking Village":
                Loader.Load(Loader.Scene.VikingTB2);
                break;
            default:
                Debug.Log("level not found");
                break;
        }
    }
}
