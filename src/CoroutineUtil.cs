using System.Collections;
using UnityEngine;

public static class CoroutineUtil
{
    /// <summary>
    /// Waits the given seconds of real time, so it ends while Time.timeScale is 0.
    /// </summary>
    public static IEnumerator WaitForRealSecond(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
