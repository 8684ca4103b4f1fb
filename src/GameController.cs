using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController ins;
    public GameObject dangerPanel;
    // The 1-based level, which the menu stores under "LevelNumber".
    public int indexLevel;

    void Awake()
    {
        ins = this;
        indexLevel = PlayerPrefs.GetInt("LevelNumber");
    }
}
