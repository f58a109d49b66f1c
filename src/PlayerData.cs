using UnityEngine;
using UnityEngine.SceneManagement;

// PlayerData is used to store player input during main menu which
// then is used during gameplay to setup up this particular game

public class PlayerData : MonoBehaviour
{
    /// <summary>
    /// These fields are static, so they keep their values across scene loads without needing an
    /// instance.
    /// </summary>
    public static string blueTeamAI = "Kladno";
    public static string redTeamAI = "San Marino";
    public static float timeLimitSecs = 5998.8003f;
}
