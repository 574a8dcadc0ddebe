/*
 * Controls one target that, while alive and flying, moves diagonally at speed with its scale signs
 * as direction. It turns back at the side camera edges, bounces off objects tagged TopWall and
 * BottomWall, and jumps to the origin if it strays more than five units past the view. A hit from
 * a released Bomb projectile kills it: Bird1 to Bird5 add points to the shared score text and show
 * a popup, while Bird6 to Bird10 freeze and bring up the game-over panel. Dead targets spin in
 * Update, and a dead one reaching the bottom wall is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class TargetPlayerScript : MonoBehaviour
{
    public float speed;
    private Vector3 startPosition;
    private Rigidbody2D myBody;
    private bool isDied;
    public Text tv;
    private int score;
    private int birdPoint;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private GameObject gameOverPanel;
    [SerializeField]
    private bool isFlying;
    private float leftBorder;
    private float rightBorder;
    private float bottomBorder;
    private float topBorder;
    private int angle;

    private void Start()
    {
        angle = 0;
        // Spawns at a random point within 10 units of the origin, z included, so the camera
        // distance below differs per target.
        this.gameObject.transform.position = UnityEngine.Random.insideUnitSphere * 10;
        isDied = false;
        myBody = this.GetComponent<Rigidbody2D>();
        startPosition = this.transform.position;

        // The borders are the camera view's edges in world units.
        float camDist = (transform.position - Camera.main.transform.position).z;
        // Viewport x 0 and 1 give the left and right edges, and y 0 and 1 the bottom and top,
        // projected at this target's depth; the bottom edge reuses the bottom-left corner.
        leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, camDist)).x;
        rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, camDist)).x;
        bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, camDist)).y;
        topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, camDist)).y;        
    }

    void Update()
    {
        if (!isDied)
        {
            if (isFlying)
            {
                // Each of the four checks is independent. A target more than 5 units past any edge
                // is placed at the world origin, and the later checks then see that position.
                if (this.gameObject.transform.position.x >= (rightBorder + 5))
                {
                    Debug.Log("Right Border Cross");
                    this.gameObject.transform.position = Vector3.zero;
                }
                if (this.gameObject.transform.position.x <= (leftBorder - 5))
                {
                    Debug.Log("Left Border Cross");
                    this.gameObject.transform.position = Vector3.zero;
                }
                if (this.gameObject.transform.position.y >= (topBorder + 5))
                {
                    Debug.Log("Top Border Cross");
                    this.gameObject.transform.position = Vector3.zero;
                }
                if (this.gameObject.transform.position.y <= (bottomBorder - 5))
                {
                    Debug.Log("Bottom Border Cross");
                    this.gameObject.transform.position = Vector3.zero;
                }

                // At or past a side edge a target heading outward turns back. Rotation then depends
                // only on y's sign: 1 gives 0° and -1 gives 180°.
                if (this.gameObject.transform.position.x >= rightBorder && transform.localScale.x > 0)
                {
                    // Flips the horizontal sign: 1 becomes -1 and any other value becomes 1.
                    if (transform.localScale.x == 1)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                    }

                    // A y scale other than 1 or -1 leaves the rotation as it was.
                    if (transform.localScale.x == 1)
                    {
                        if (transform.localScale.y == 1)
                        {
                            this.transform.rotation = Quaternion.Euler(0, 0, 0);
                        }
                        else if (transform.localScale.y == -1)
                        {
                            this.transform.rotation = Quaternion.Euler(0, 0, 180);
                        }
                    }
                    else if (transform.localScale.x == -1)
                    {
                        if (transform.localScale.y == 1)
                        {
                            this.transform.rotation = Quaternion.Euler(0, 0, 0);
                        }
                        else if (transform.localScale.y == -1)
                        {
                            this.transform.rotation = Quaternion.Euler(0, 0, 180);
                        }
                    }
                }
                else if (this.gameObject.transform.position.x <= leftBorder && transform.localScale.x < 0)
                {
                    if (transform.localScale.x == 1)
                    {
                        transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                    }

                    if (transform.localScale.x == 1)
                    {
                        if (transform.localScale.y == 1)
                        {
                            this.transform.rotation = Quaternion.Euler(0, 0, 0);
                        }
                        else if (transform.localScale.y == -1)
                        {
                            this.transform.rotation = Quaternion.Euler(0, 0, 180);
                        }
                    }
                    else if (transform.localScale.x == -1)
                    {
                        if (transform.localScale.y == 1)
                        {
                            this.transform.rotation = Quaternion.Euler(0, 0, 0);
                        }
                        else if (transform.localScale.y == -1)
                        {
                            this.transform.rotation = Quaternion.Euler(0, 0, 180);
                        }
                    }
                }
                // Velocity takes both scale components, so motion is diagonal; for example, speed
                // 2 with scale (-1, 1) gives (-2, 2), about 2.83 units per second. Because it is
                // set every frame, the scale flips above change direction at once.
                myBody.velocity = new Vector2(this.transform.localScale.x, this.transform.localScale.y) * speed;
            }
        }
        else
        {
            // Dead targets turn one degree per frame; the counter reaches 360 and resets to 0 on
            // the next frame.
            if (angle == 360)
            {
                angle = 0;
            }
            else
            {
                angle++;
            }
            
            this.gameObject.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    /// <summary>
    /// Shows the points of this hit in the tv text for one second of scaled time, then hides it
    /// again.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        anim.Play("Idle");
        tv.text = "" + birdPoint;
        tv.gameObject.SetActive(true);
        tv.GetComponent<Animator>().Play("TextAnim");
        yield return new WaitForSeconds(1.0f);
        tv.GetComponent<Animator>().Play("Idle");
        tv.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the game-over animation, then shows the panel. The body turns dynamic again so physics
    /// can move it, for instance down to the bottom wall, where OnTriggerEnter2D hides it. Time
    /// stops afterwards unless GamePlayController reports the level cleared.
    /// </summary>
    IEnumerator ShowGameOverPanel()
    {
        anim.Play("GameOverAnim");
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(1.0f));
        anim.Play("Idle");
        gameOverPanel.SetActive(true);
        gameOverPanel.GetComponent<Animator>().Play("SlideIn");
        this.GetComponent<Rigidbody2D>().isKinematic = false;
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(1.0f));

        if (!GamePlayController.instance.isLevelCleared)
            Time.timeScale = 0;
    }

    void OnTriggerEnter2D(Collider2D target)
    {
       
        // Both wall tags reverse the vertical sign of the scale, so Update's velocity bounces the
        // target. A dead target touching the bottom wall is deactivated first, but the flip below
        // still runs on it.
        if (target.tag == "BottomWall" || target.tag == "TopWall")
        {
            if (target.tag == "BottomWall")
            {
                Debug.Log("BottomWall");
                if (isDied)
                {
                    Debug.Log("Died Bird InVisible");
                    this.gameObject.SetActive(false);
                }
            }

            if (transform.localScale.y == 1)
            {
                transform.localScale = new Vector3(transform.localScale.x, -1, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(transform.localScale.x, 1, transform.localScale.z);
            }

            if (transform.localScale.x == 1)
            {
                if (transform.localScale.y == 1)
                {
                    this.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else if (transform.localScale.y == -1)
                {
                    this.transform.rotation = Quaternion.Euler(0, 0, 180);
                }
            }
            else if (transform.localScale.x == -1)
            {
                if (transform.localScale.y == 1)
                {
                    this.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
                else if (transform.localScale.y == -1)
                {
                    this.transform.rotation = Quaternion.Euler(0, 0, 180);
                }
            }
        }
        

        // Counts only while the projectile is released, since ProjectileDragging sets isDrag on
        // TouchUp and clears it on a wall hit. It also counts only once per target, because isDied
        // then blocks repeats.
        if (target.tag == "Bomb" && ProjectileDragging.instance.isDrag && !isDied)
        {
            // Any name outside Bird6 to Bird10 takes this branch. A name with no case below adds
            // nothing, and birdPoint keeps its earlier value, 0 at first.
            if (this.gameObject.name != "Bird6" && this.gameObject.name != "Bird7" && this.gameObject.name != "Bird8" && this.gameObject.name != "Bird9" && this.gameObject.name != "Bird10")
            {

                if (PlayerPrefs.GetInt("IsMusicOn") == 1)
                {
                    audioSource.Play();
                }
                // Making the body dynamic hands the dead target over to physics.
                this.GetComponent<Rigidbody2D>().isKinematic = false;
                // The running score lives in the shared tvScore text, read and written back as a
                // number; for example, 40 plus Bird3 gives 90.
                score = int.Parse(ProjectileDragging.instance.tvScore.text);
                switch (this.gameObject.name)
                {
                    case "Bird1":
                        score = score + 10;
                        birdPoint = 10;
                        break;
                    case "Bird2":
                        score = score + 30;
                        birdPoint = 30;
                        break;
                    case "Bird3":
                        score = score + 50;
                        birdPoint = 50;
                        break;
                    case "Bird4":
                        score = score + 70;
                        birdPoint = 70;
                        break;
                    case "Bird5":
                        score = score + 90;
                        birdPoint = 90;
                        break;
                }
              
                ProjectileDragging.instance.tvScore.text = "" + score;
                isDied = true;
                // Each scoring kill adds one to GamePlayController's diedBirds counter.
                GamePlayController.instance.diedBirds = GamePlayController.instance.diedBirds + 1;
                StartCoroutine(PlayAnimation());
            }
            else if (this.gameObject.name == "Bird6" || this.gameObject.name == "Bird7" || this.gameObject.name == "Bird8" || this.gameObject.name == "Bird9" || this.gameObject.name == "Bird10")
            {
                if (PlayerPrefs.GetInt("IsMusicOn") == 1)
                {
                    audioSource.Play();
                }
                // The collider stops being a trigger and the body freezes in place;
                // ShowGameOverPanel makes it dynamic again after its first wait.
                this.gameObject.GetComponent<PolygonCollider2D>().isTrigger = false;
                this.GetComponent<Rigidbody2D>().isKinematic = true;
                this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                isDied = true;
                StartCoroutine(ShowGameOverPanel());
            }
        }
    }

}
