using UnityEngine;

/// <summary>
/// The free mode's controller. time is how long the round has run, in seconds of game time.
/// </summary>
public class FreeGamePlayController : MonoBehaviour
{
    public static FreeGamePlayController instance;
    public float time;

    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        time += Time.deltaTime;
    }
}
