/*
 * Tests the free mode's life birds and blades on a one-ball level with no birds. The constructor
 * calls Engine.Reset, then adds a FreeGamePlayController, a BirdDiedScript and a lives text of 3.
 * xUnit builds a new instance for each test, so each test starts from a fresh scene and seed.
 * Flyer makes kinematic trigger flyers whose Awake and Start wait for the next Engine.Run.
 * Contacts are delivered by hand through Level.Contact.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The free mode's life birds and blades, beside the example's ball and walls.</summary>
public class FreeModeTests
{
    readonly Level level;
    readonly Text lives;

    public FreeModeTests()
    {
        Engine.Reset();
        level = new Level(1);
        new GameObject("FreeGamePlayController").AddComponent<FreeGamePlayController>();
        BirdDiedScript birdDied = new GameObject("BirdDied").AddComponent<BirdDiedScript>();
        lives = new GameObject("Lives").AddComponent<Text>();
        lives.text = "3";
        Engine.SetField(birdDied, "tvLife", lives);
    }

    static T Flyer<T>(string name, float y) where T : MonoBehaviour, new()
    {
        GameObject flyer = new GameObject(name);
        flyer.transform.position = new Vector3(0, y, 0);
        flyer.AddComponent<Rigidbody2D>().isKinematic = true;
        flyer.AddComponent<CircleCollider2D>().isTrigger = true;
        T script = flyer.AddComponent<T>();
        Engine.SetField(script, "audioSource", flyer.AddComponent<AudioSource>());
        Engine.SetField(script, "isFlying", true);
        return script;
    }

    /// <summary>Runs the round on by each runFor, then starts twenty flyers and checks their speeds.</summary>
    static void SpeedsFollowTheRoundTime<T>(Func<T, float> speed, params (float runFor, float min, float max)[] tiers) where T : MonoBehaviour, new()
    {
        foreach ((float runFor, float min, float max) in tiers)
        {
            // One frame of runFor seconds adds runFor to the controller's round time, and each
            // Run() below adds 0.02 more, so the tiers add up. The life bird tiers are read at 99,
            // 150.02 and 250.04 seconds.
            Engine.Run(1, runFor);
            // Twenty flyers draw twenty speeds from the seeded generator.
            T[] flyers = Enumerable.Range(0, 20).Select(_ => Flyer<T>("Flyer", 0)).ToArray();
            Engine.Run();
            Assert.All(flyers, f => Assert.InRange(speed(f), min, max));
            // The speed is also set as the body's upward velocity.
            Assert.Equal(speed(flyers[0]), flyers[0].GetComponent<Rigidbody2D>().velocity.y);
        }
    }

    [Fact]
    public void LifeBirdSpeedTierFollowsTheRoundTime() =>
        SpeedsFollowTheRoundTime<LifeBirdScript>(b => b.speed, (99, 1, 5), (51, 3, 6), (100, 6, 8));

    [Fact]
    public void BladeSpeedBandFollowsTheRoundTime() =>
        SpeedsFollowTheRoundTime<BladScript>(b => b.speed, (100, 1, 4), (20, 2.5f, 5), (30, 1, 4), (30, 3.5f, 5), (40, 4.5f, 5.5f), (40, 5.5f, 6.5f));

    [Fact]
    public void LaunchedBallHittingALifeBirdAddsOneLife()
    {
        LifeBirdScript bird = Flyer<LifeBirdScript>("LifeBird1", 0), plain = Flyer<LifeBirdScript>("LifeBird", 1);
        Engine.Run();
        // Before any pull, a contact leaves the lives at 3.
        Level.Contact(bird.gameObject, level.ball);
        Assert.Equal("3", lives.text);

        level.Pull(LevelTests.Screen(-6, -2.5f));
        Level.Contact(bird.gameObject, level.ball);
        Level.Contact(bird.gameObject, level.ball);
        Level.Contact(plain.gameObject, level.ball);
        // The two hits by LifeBird1 add one life in all, and the bird named LifeBird adds none.
        Assert.Equal("4", lives.text);
        Engine.Run(30);
        Assert.True(bird.GetComponent<Rigidbody2D>().velocity.y < 0);

        Level.Contact(plain.gameObject, level.bottomWall);
        Level.Contact(bird.gameObject, level.bottomWall);
        Assert.True(plain.gameObject.activeSelf);
        // The overloaded comparison treats a destroyed object as null, so this holds once the bird
        // is destroyed.
        Assert.True(bird == null);
    }

    [Fact]
    public void HitBladeSwaysAtItsHeightAndIsDestroyedAboutNineteenAndAHalfSecondsLater()
    {
        BladScript blade = Flyer<BladScript>("Blade", 2);
        Engine.Run();
        level.Pull(LevelTests.Screen(-6, -2.5f));
        float height = blade.transform.position.y;
        Level.Contact(blade.gameObject, level.ball);
        Assert.False(blade.GetComponent<CircleCollider2D>().isTrigger);
        Engine.Run();
        Assert.Equal(20, blade.transform.rotation.eulerAngles.z);

        // Each bound starts past the opposite edge, so the sway must update both.
        float left = 12, right = -8;
        for (int frame = 1; frame < 100; frame++)
        {
            Engine.Run();
            left = Math.Min(left, blade.transform.position.x);
            right = Math.Max(right, blade.transform.position.x);
            Assert.Equal(height, blade.transform.position.y);
        }
        Assert.True(left < -7.9f && right > 11.9f);
        // Counting from the hit, 1 + 99 + 870 = 970 frames of 0.02 s (19.4 s) leave the blade
        // alive. Ten more frames, reaching 19.6 s, end it.
        Engine.Run(870);
        Assert.True(blade != null);
        Engine.Run(10);
        Assert.True(blade == null);
    }
}
