/*
 * Drives a built level through scripted frames and checks its behaviour: aiming and launching the
 * ball, walls ending throws, scoring, hazards, the camera, target movement and the high score.
 * Each test builds a Level, advances frames with Engine.Run, moves the pointer through
 * Input.mousePosition or Level.Pull, and stages collisions with Level.Contact. It then asserts on
 * positions, components, texts, animator states, PlayerPrefs and Time.timeScale. Because this
 * state is static, the tests depend on the reset in the constructor and on running one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Static state (time, prefs, the scene, each script's instance) is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The level's jobs, played through the level that the example builds as its scene would.</summary>
public class LevelTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test; without it,
    /// prefs, time scale and singleton instances left by an earlier test would change the results.
    /// </summary>
    public LevelTests() => Engine.Reset();

    /// <summary>The screen point over world point (x, y) while the camera is at x 0: 72 pixels a unit.</summary>
    public static Vector3 Screen(float x, float y) => new Vector3(640 + 72 * x, 360 + 72 * y, 0);

    /// <summary>
    /// Compares only x and y, each rounded to two decimals, so z and small float drift are ignored:
    /// At(-5.2f, -2f, p) passes for p = (-5.204, -1.996, 7).
    /// </summary>
    internal static void At(float x, float y, Vector3 actual)
    {
        Assert.Equal(x, actual.x, 2);
        Assert.Equal(y, actual.y, 2);
    }

    [Fact]
    public void BallIsAimedWithinReachAndLaunched()
    {
        Level level = new Level(1);
        Engine.Run();
        // Both band ends start at y -2, 0.4 units apart at x -5.2 and -4.8, and on the same layer
        // the front band sorts above the back band.
        LineRenderer front = level.dragging.catapultLineFront, back = level.dragging.catapultLineBack;
        At(-5.2f, -2f, front.GetPosition(0));
        At(-4.8f, -2f, back.GetPosition(0));
        Assert.Equal(("Foreground", 3, "Foreground", 1), (front.sortingLayerName, front.sortingOrder, back.sortingLayerName, back.sortingOrder));

        SpringJoint2D spring = level.ball.GetComponent<SpringJoint2D>();
        // Pressing must switch the spring off before the ball is dragged, or the joint would pull
        // it back toward the catapult.
        level.dragging.TouchDown();
        Assert.False(spring.enabled);
        // Screen(-5, 2) is pixel (280, 504). That point is out of reach, so the ball stops short
        // at (-5, 1) instead of reaching the pointer.
        Input.mousePosition = Screen(-5, 2);
        Engine.Run();
        At(-5, 1, level.ball.transform.position);
        // A point within reach, (-6, -2.5), is taken exactly, and both band ends move to 0.3 units
        // left of the ball's centre.
        Input.mousePosition = Screen(-6, -2.5f);
        Engine.Run();
        At(-6, -2.5f, level.ball.transform.position);
        At(-6.3f, -2.5f, front.GetPosition(1));
        At(-6.3f, -2.5f, back.GetPosition(1));

        // Release turns the spring back on and makes the body dynamic; isDrag then reads true,
        // unlike after a release with no press.
        level.dragging.TouchUp();
        Rigidbody2D body = level.ball.GetComponent<Rigidbody2D>();
        Assert.True(spring.enabled && level.dragging.isDrag && !body.isKinematic);
        // Twenty frames give the spring time to fling the ball and be removed, leaving it past x
        // -3 with an x velocity above 5.
        Engine.Run(20);
        Assert.Null(level.ball.GetComponent<SpringJoint2D>());
        Assert.True(level.ball.transform.position.x > -3 && body.velocity.x > 5);
    }

    [Fact]
    public void ReleaseWithoutPressIsIgnored()
    {
        Level level = new Level(1);
        Engine.Run();
        // A release with no press before it must change nothing: the ball stays kinematic at its
        // rest point (-5.27, -1.37).
        level.dragging.TouchUp();
        Engine.Run(20);
        Assert.False(level.dragging.isDrag);
        Assert.True(level.ball.GetComponent<Rigidbody2D>().isKinematic);
        At(-5.27f, -1.37f, level.ball.transform.position);
    }

    [Fact]
    public void WallsEndThrowsAndTheLastEndsTheLevel()
    {
        // The level has two throws. After the first throw's wall hit, the first of its two throw
        // icons is hidden.
        Level level = new Level(2, "Bird1");
        Engine.Run();
        level.Pull(Screen(-6, -2.5f));
        Engine.Run(20);
        // A thrown ball that touches a wall is put back on the catapult: it becomes kinematic, is
        // joined again to the catapult body, and settles at rest within twenty frames.
        Level.Contact(level.ball, level.topWall);
        Assert.Equal(new[] { false, true }, level.ballImages.Select(i => i.gameObject.activeSelf));
        Assert.True(level.ball.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Same(level.catapult.GetComponent<Rigidbody2D>(), level.ball.GetComponent<SpringJoint2D>().connectedBody);
        Engine.Run(20);
        At(-5.27f, -1.37f, level.ball.transform.position);

        level.Pull(Screen(-6, -2.5f));
        Engine.Run(20);
        Assert.Null(level.ball.GetComponent<SpringJoint2D>());
        Assert.True(level.ball.transform.position.x > -3);
        // The last throw's wall hit ends the level. The pause panel slides in while time still
        // runs, and time stops within 60 frames, once the slide can finish.
        Level.Contact(level.ball, level.bottomWall);
        Assert.False(level.ballImages[1].gameObject.activeSelf);
        Assert.True(level.pausePanel.activeSelf);
        Assert.Equal("SlideIn", level.pausePanel.GetComponent<Animator>().state);
        Assert.Equal(1, Time.timeScale);
        Engine.Run(60);
        Assert.Equal(0, Time.timeScale);
    }

    [Theory]
    [InlineData(-1, "0", 50)]
    [InlineData(30, "30", 50)]
    [InlineData(500, "500", 500)]
    public void HighScoreIsShownAndSavedOnlyWhenBeaten(int stored, string shown, int saved)
    {
        // -1 leaves no stored value, which shows as "0". One Bird3 hit earns 50, so a stored 0 or
        // 30 is beaten and 50 is saved, while 500 is kept.
        if (stored >= 0)
            PlayerPrefs.SetInt("HighScore", stored);
        Level level = new Level(1, "Bird3");
        Engine.Run();
        Assert.Equal(shown, level.highScore.text);
        level.Pull(Screen(-6, -2.5f));
        Level.Contact(level.birds[0].gameObject, level.ball);
        Engine.Run(20);
        Level.Contact(level.ball, level.bottomWall);
        Engine.Run(60);
        Assert.Equal(saved, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void KinematicBallAtAWallOnlyLogs()
    {
        Level level = new Level(1);
        Engine.Run();
        // A ball that is still kinematic and has not been thrown only logs at a wall: no throw is
        // used and no panel appears.
        Level.Contact(level.ball, level.bottomWall);
        Engine.Run(60);
        Assert.Equal("Bottom Wall Touch", Debug.messages.Last());
        Assert.True(level.ballImages[0].gameObject.activeSelf);
        Assert.False(level.pausePanel.activeSelf);
    }

    [Fact]
    public void CameraFollowsTheBallBetweenItsBounds()
    {
        Level level = new Level(1);
        Engine.Run();
        // Camera x follows the ball but stays between 0 and 20 in these cases, so a ball at -5
        // gives 0 and one at 30 gives 20. Camera y and z stay at 0 and -10 although the ball is at
        // y 3.
        foreach ((float ballX, float cameraX) in new[] { (7f, 7f), (-5f, 0f), (30f, 20f) })
        {
            level.ball.transform.position = new Vector3(ballX, 3, 0);
            Engine.Run();
            Assert.Equal((cameraX, 0f, -10f), (level.cameraObject.transform.position.x, level.cameraObject.transform.position.y, level.cameraObject.transform.position.z));
        }
    }

    [Fact]
    public void TargetFliesTurnsBouncesAndComesBack()
    {
        Level level = new Level(1, "Bird1");
        Engine.Run();
        Transform bird = level.birds[0].transform;
        Rigidbody2D body = bird.GetComponent<Rigidbody2D>();
        // A target starts within 10 units of the origin and moves up and to the right at 1.5 on
        // each axis.
        Assert.True(bird.position.magnitude <= 10);
        Assert.Equal((1.5f, 1.5f), (body.velocity.x, body.velocity.y));

        // At x 8.87 the target turns: its x velocity flips to -1.5 and the sprite is mirrored by
        // an x scale of -1.
        bird.position = new Vector3(8.87f, 0, bird.position.z);
        Engine.Run();
        Assert.Equal((-1f, -1.5f, 1.5f), (bird.localScale.x, body.velocity.x, body.velocity.y));
        // A top wall hit flips the sprite upside down at once, and the y velocity reverses on the
        // next frame.
        Level.Contact(bird.gameObject, level.topWall);
        Assert.Equal((-1f, 180f), (bird.localScale.y, bird.rotation.eulerAngles.z));
        Engine.Run();
        Assert.Equal((-1.5f, -1.5f), (body.velocity.x, body.velocity.y));

        // Far past a side edge a target turns back once, not every frame.
        bird.position = new Vector3(9.5f, 0, bird.position.z);
        Engine.Run();
        Assert.Equal(-1.5f, body.velocity.x);
        bird.position = new Vector3(-9.5f, 0, bird.position.z);
        // The jump from 9.5 to -9.5 must leave it heading right after two frames, with the x
        // velocity flipped only to 1.5.
        Engine.Run(2);
        Assert.Equal(1.5f, body.velocity.x);

        // Below y -10 a target is put back at the origin, z included.
        bird.position = new Vector3(1, -10.5f, bird.position.z);
        Engine.Run();
        Assert.Equal(Vector3.zero, bird.position);
    }

    [Fact]
    public void LaunchedBallHittingAScoringBirdScores()
    {
        // Music is switched on so the hit plays the bird's sound; the later test leaves it unset
        // and expects no sound.
        PlayerPrefs.SetInt("IsMusicOn", 1);
        Level level = new Level(1, "Bird3");
        Engine.Run();
        GameObject bird = level.birds[0].gameObject;
        level.Pull(Screen(-6, -2.5f));
        Level.Contact(bird, level.ball);
        // A Bird3 hit is worth 50, and both the score and the floating points text read 50.
        Assert.Equal(("50", "50", true, "TextAnim"), (level.score.text, level.points.text, level.points.gameObject.activeSelf, level.points.GetComponent<Animator>().state));
        Assert.True(bird.GetComponent<AudioSource>().played);
        Assert.Equal(1, GamePlayController.instance.diedBirds);

        // Two frames after the hit the bird has turned 2 degrees. Within 50 more the points text
        // hides and the bird falls faster than 5.
        Engine.Run(2);
        Assert.Equal(2, bird.transform.rotation.eulerAngles.z);
        Engine.Run(50);
        Assert.False(level.points.gameObject.activeSelf);
        Assert.True(bird.GetComponent<Rigidbody2D>().velocity.y < -5);
        // A falling bird that reaches the bottom wall is deactivated.
        Level.Contact(bird, level.bottomWall);
        Assert.False(bird.activeSelf);
    }

    [Fact]
    public void OnlyTheFirstHitOfALaunchedBallCounts()
    {
        Level level = new Level(1, "Bird1");
        Engine.Run();
        GameObject bird = level.birds[0].gameObject;
        // A contact before any throw scores nothing.
        Level.Contact(bird, level.ball);
        Assert.Equal("0", level.score.text);
        level.Pull(Screen(-6, -2.5f));
        // Two contacts during one throw score 10 only once and count one dead bird.
        Level.Contact(bird, level.ball);
        Level.Contact(bird, level.ball);
        Assert.Equal(("10", 1), (level.score.text, GamePlayController.instance.diedBirds));
        Assert.False(bird.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void HazardHitEndsTheGame()
    {
        // Bird6 is a hazard, and hitting it ends the game.
        Level level = new Level(1, "Bird1", "Bird6");
        Engine.Run();
        GameObject hazard = level.birds[1].gameObject;
        level.Pull(Screen(-6, -2.5f));
        // The hit bird freezes at the hit point, its collider turns solid and it plays
        // GameOverAnim. The game-over panel slides in about 45 frames later, the bird then falls,
        // and time stops within 55 more frames.
        Level.Contact(hazard, level.ball);
        Vector3 hitAt = hazard.transform.position;
        Engine.Run(10);
        At(hitAt.x, hitAt.y, hazard.transform.position);
        Assert.False(hazard.GetComponent<PolygonCollider2D>().isTrigger);
        Assert.Equal("GameOverAnim", hazard.GetComponent<Animator>().state);
        Assert.False(level.gameOverPanel.activeSelf);

        Engine.Run(45);
        Assert.True(level.gameOverPanel.activeSelf);
        Assert.Equal("SlideIn", level.gameOverPanel.GetComponent<Animator>().state);
        Assert.False(hazard.GetComponent<Rigidbody2D>().isKinematic);
        Engine.Run(55);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ClearedLevelKeepsTimeRunningAfterAHazard()
    {
        // Downing the only scoring bird first clears the level. A later hazard hit still shows the
        // game-over panel but leaves time running.
        Level level = new Level(1, "Bird1", "Bird6");
        Engine.Run();
        level.Pull(Screen(-6, -2.5f));
        Level.Contact(level.birds[0].gameObject, level.ball);
        Engine.Run();
        Level.Contact(level.birds[1].gameObject, level.ball);
        Engine.Run(120);
        Assert.True(level.gameOverPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelIsClearedOnceEveryScoringBirdIsDown()
    {
        // Clearing needs both scoring birds, Bird1 and Bird3, down; the Bird6 hazard does not
        // count. After clearing, the last wall hit still shows the pause panel but time keeps
        // running.
        Level level = new Level(1, "Bird1", "Bird3", "Bird6");
        Engine.Run();
        level.Pull(Screen(-6, -2.5f));
        Level.Contact(level.birds[0].gameObject, level.ball);
        Engine.Run();
        Assert.False(GamePlayController.instance.isLevelCleared);
        Level.Contact(level.birds[1].gameObject, level.ball);
        Engine.Run();
        Assert.True(GamePlayController.instance.isLevelCleared);

        Engine.Run(20);
        Level.Contact(level.ball, level.bottomWall);
        Engine.Run(60);
        Assert.True(level.pausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }
}
