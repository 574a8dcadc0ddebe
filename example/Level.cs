/*
 * Builds one level's objects in code, sets the scripts' fields a scene would set (private ones
 * through Engine.SetField), and then drives its throws. Building runs no script code, because
 * Awake and Start wait for the first Engine.Run, so every field set here is in place before they
 * run. Pull moves the pointer between TouchDown and TouchUp. Throw runs frames until WallReached
 * finds a wall. Frames steps the engine and hands out bird contacts, because the bodies here find
 * no collisions and each OnTriggerEnter2D comes from Contact.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level built in code as its scene would be, the scene's fields set, and the host's part of a
/// throw: the pointer, the frames and the contacts that the ball's path makes.
/// </summary>
public class Level
{
    public GameObject ball, catapult, cameraObject, leftWall, topWall, bottomWall, pausePanel, gameOverPanel, exitPanel;
    public ProjectileDragging dragging;
    public TargetPlayerScript[] birds;
    public Text score, highScore, points;
    public Image[] ballImages;
    public Image soundIcon;
    public ScoreScript scoreScript;
    public Sprite soundOn = new Sprite(), soundOff = new Sprite();

    public Level(int balls, params string[] birdNames)
    {
        Application.loadedLevelName = "Level1";
        catapult = Make("Catapult", new Vector3(-5, -2, 0));
        // Kinematic bodies here neither fall nor feel springs, so the catapult and the ball stay
        // put until something clears the ball's isKinematic.
        catapult.AddComponent<Rigidbody2D>().isKinematic = true;
        ball = Make("Ball", new Vector3(-5.27f, -1.37f, 0), "Bomb");
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        ball.AddComponent<CircleCollider2D>().radius = 0.3f;
        SpringJoint2D spring = ball.AddComponent<SpringJoint2D>();
        spring.connectedBody = catapult.GetComponent<Rigidbody2D>();
        // The anchor is the catapult's (-5, -2) plus (-0.27, 0.63), which gives (-5.27, -1.37),
        // the ball's start, so the spring starts slack. A frequency of 2 gives a stiffness of
        // (2π·2)², about 158, once the ball is dynamic.
        spring.connectedAnchor = new Vector2(-0.27f, 0.63f);
        spring.distance = 0.005f;
        spring.frequency = 2f;

        score = Make("Score", Vector3.zero).AddComponent<Text>();
        score.text = "0";
        highScore = Make("HighScore", Vector3.zero).AddComponent<Text>();
        points = Make("Points", Vector3.zero).AddComponent<Text>();
        points.gameObject.AddComponent<Animator>();
        points.gameObject.SetActive(false);
        pausePanel = Panel("PausePanel");
        gameOverPanel = Panel("GameOverPanel");
        exitPanel = Panel("ExitPanel");
        exitPanel.SetActive(true);

        dragging = ball.AddComponent<ProjectileDragging>();
        dragging.catapultLineFront = Make("BandFront", new Vector3(-5.2f, -2.5f, 0)).AddComponent<LineRenderer>();
        dragging.catapultLineBack = Make("BandBack", new Vector3(-4.8f, -2.5f, 0)).AddComponent<LineRenderer>();
        dragging.tempObj = catapult;
        dragging.tvScore = score;
        dragging.pausePanel = pausePanel;
        // SetField throws a NullReferenceException when no field has this name, so renaming the
        // private field breaks this line.
        Engine.SetField(dragging, "highScoreText", highScore);

        // Camera.main looks for this tag. With the camera at (0, 0), screen points map to x from
        // -8.9 to 8.9 and y from -5 to 5.
        cameraObject = Make("Main Camera", new Vector3(0, 0, -10), "MainCamera");
        cameraObject.AddComponent<Camera>();
        ProjectileFollow follow = cameraObject.AddComponent<ProjectileFollow>();
        follow.projectile = ball.transform;
        follow.farLeft = Make("FarLeft", Vector3.zero).transform;
        follow.farRight = Make("FarRight", new Vector3(20, 0, 0)).transform;

        leftWall = Make("LeftWall", new Vector3(-9, 0, 0), "LeftWall");
        topWall = Make("TopWall", new Vector3(0, 5, 0), "TopWall");
        bottomWall = Make("BottomWall", new Vector3(0, -5, 0), "BottomWall");
        foreach (GameObject wall in new[] { leftWall, topWall, bottomWall })
            wall.AddComponent<Collider2D>();
        // Bird reads points and gameOverPanel, so this line must come after both are made.
        birds = birdNames.Select(Bird).ToArray();

        GamePlayController controller = Make("GamePlayController", Vector3.zero).AddComponent<GamePlayController>();
        // There is one image per ball. GamePlayController's Awake copies their count into the Ball
        // pref on the first frame, after this array is assigned.
        ballImages = Enumerable.Range(1, balls).Select(i => Make("BallImage" + i, Vector3.zero).AddComponent<Image>()).ToArray();
        controller.BallImages = ballImages;
        // Counts the names whose part after the first four characters is at most 5, so Bird1,
        // Bird3, Bird5 and Bird6 give 3. Any other name ending makes int.Parse throw. With no
        // birds the count is 0, and the controller marks the level cleared on its first Update.
        Engine.SetField(controller, "scoringBirds", birdNames.Count(n => int.Parse(n.Substring(4)) <= 5));

        scoreScript = Make("ScoreScript", Vector3.zero).AddComponent<ScoreScript>();
        Button soundButton = Make("SoundButton", Vector3.zero).AddComponent<Button>();
        soundButton.image = soundIcon = soundButton.gameObject.AddComponent<Image>();
        Engine.SetField(scoreScript, "pausePanel", pausePanel.GetComponent<Animator>());
        Engine.SetField(scoreScript, "SoundSprite", new[] { soundOn, soundOff });
        Engine.SetField(scoreScript, "btnSoundOnOff", soundButton);
        Engine.SetField(scoreScript, "exitPanelAnim", exitPanel.GetComponent<Animator>());
    }

    static GameObject Make(string name, Vector3 position, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = position;
        return gameObject;
    }

    static GameObject Panel(string name)
    {
        GameObject panel = Make(name, Vector3.zero);
        panel.AddComponent<Animator>();
        panel.SetActive(false);
        return panel;
    }

    TargetPlayerScript Bird(string name)
    {
        GameObject bird = Make(name, Vector3.zero);
        bird.AddComponent<Rigidbody2D>().isKinematic = true;
        bird.AddComponent<PolygonCollider2D>().isTrigger = true;
        TargetPlayerScript script = bird.AddComponent<TargetPlayerScript>();
        script.speed = 1.5f;
        script.tv = points;
        Engine.SetField(script, "anim", bird.AddComponent<Animator>());
        Engine.SetField(script, "audioSource", bird.AddComponent<AudioSource>());
        Engine.SetField(script, "gameOverPanel", gameOverPanel);
        Engine.SetField(script, "isFlying", true);
        return script;
    }

    /// <summary>Delivers a contact of obj with other's collider.</summary>
    public static void Contact(GameObject obj, GameObject other) => obj.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    /// <summary>Touches the ball, moves the pointer to the screen point and lets go.</summary>
    public void Pull(Vector3 screenPoint)
    {
        // Ten frames of 0.02 s pass with the pointer held at screenPoint before the release.
        dragging.TouchDown();
        Input.mousePosition = screenPoint;
        Engine.Run(10);
        dragging.TouchUp();
    }

    /// <summary>
    /// Pulls, then runs frames until a wall ends the throw, and three more seconds for what follows.
    /// </summary>
    public void Throw(Vector3 screenPoint)
    {
        Pull(screenPoint);
        // At most 500 frames, ten seconds at time scale 1, so a ball that never meets a wall still
        // ends its throw. A ball leaving to the right meets none. The 150 frames after add three
        // seconds.
        for (int frame = 0; frame < 500 && !WallReached(); frame++)
            Frames(1);
        Frames(150);
    }

    /// <summary>Runs frames, delivering each frame the contacts of birds within reach of the ball and of birds crossing the top or bottom wall.</summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Run();
            foreach (TargetPlayerScript bird in birds.Where(b => b.gameObject.activeSelf))
            {
                Vector3 at = bird.transform.position;
                float rising = bird.GetComponent<Rigidbody2D>().velocity.y;
                if ((at - ball.transform.position).magnitude < 1)
                    Contact(bird.gameObject, ball);
                // A bird meets a wall only while moving outward past it, and the sign of y picks
                // the wall. A rising bird at y 5.1 gets the top wall.
                if (at.y >= topWall.transform.position.y && rising > 0 || at.y <= bottomWall.transform.position.y && rising < 0)
                    Contact(bird.gameObject, at.y > 0 ? topWall : bottomWall);
            }
        }
    }

    bool WallReached()
    {
        Vector3 at = ball.transform.position;
        // Left is checked first, so a ball at (-9.5, 6) reaches only the left wall. Each call that
        // finds a wall also sends a contact.
        GameObject wall = at.x <= leftWall.transform.position.x ? leftWall
            : at.y >= topWall.transform.position.y ? topWall
            : at.y <= bottomWall.transform.position.y ? bottomWall : null;
        if (wall != null)
            Contact(ball, wall);
        return wall != null;
    }
}
