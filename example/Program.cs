// The start: builds one level as its scene would, through the engine stand-in in stubs/, and plays
// the throws given as screen points X,Y in pixels (1280 x 720), printing what the game shows.
using System;
using System.Linq;
using UnityEngine;

string[] throws = args.Length > 0 ? args : new[] { "100,300", "200,150" };
Engine.Reset();
Level level = new Level(2, "Bird1", "Bird3", "Bird5", "Bird6");
level.Frames(50);
Console.WriteLine($"high score shown: {level.highScore.text}");
foreach (string point in throws)
{
    float[] xy = point.Split(',').Select(float.Parse).ToArray();
    level.Throw(new Vector3(xy[0], xy[1], 0));
    Console.WriteLine($"throw to {point}: score {level.score.text}, balls left {level.ballImages.Count(i => i.gameObject.activeSelf)}, " +
        $"pause panel {(level.pausePanel.activeSelf ? "up" : "down")}, game over panel {(level.gameOverPanel.activeSelf ? "up" : "down")}, " +
        $"time scale {Time.timeScale}, stored high score {PlayerPrefs.GetInt("HighScore")}");
}
