using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's controller. Each ball image is one throw, and the level is cleared once every
/// scoring bird is down.
/// </summary>
public class GamePlayController : MonoBehaviour
{
    public static GamePlayController instance;
    public Image[] BallImages;
    public int diedBirds;
    public bool isLevelCleared;

    [SerializeField]
    private int scoringBirds;

    private void Awake()
    {
        instance = this;
        // "Ball" is the throw limit ProjectileDragging reads.
        PlayerPrefs.SetInt("Ball", BallImages.Length);
    }

    void Update()
    {
        if (diedBirds >= scoringBirds)
            isLevelCleared = true;
    }
}
