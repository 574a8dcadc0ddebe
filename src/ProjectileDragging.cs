using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drag-and-release slingshot ball. The spring joint holds it at the catapult. Releasing lets the
/// spring pull it back, and it flies free once the spring is removed.
/// </summary>
public class ProjectileDragging : MonoBehaviour
{
    public LineRenderer catapultLineFront;
    public LineRenderer catapultLineBack;

    SpringJoint2D spring;
    Transform catapult;
    Vector3 startPosition;

    public bool clickedOn;
    public float maxStretch = 3.0f;

    Ray rayToMouse;
    Ray leftCatapultToProjectile;
    float maxStretchSqr;
    float circleRadius;

    Vector2 prevVelocity;
    Rigidbody2D rigidbody2D;

    public GameObject tempObj;
    public Text tvScore;

    public static ProjectileDragging instance;

    public GameObject pausePanel;
    private int countThrow;

    [SerializeField]
    private Text highScoreText;

    public bool isDownPerform;
    public bool isDrag;

    /// <summary>
    /// Both flags start false, so no hit counts before the first release. Only the first instance
    /// becomes the static instance.
    /// </summary>
    private void Awake()
    {
        isDrag = false;
        isDownPerform = false;
        if (ProjectileDragging.instance == null)
        {
            ProjectileDragging.instance = this;
            this.countThrow = 0;
        }

        spring = this.GetComponent<SpringJoint2D>();
        //we set our spring call spring and it is SpringJoint2D compontant which is thi gameObject that have this script. here We asign Bird objet.
        catapult = spring.connectedBody.transform;
        //we need to know where is the catapult the catapult is the connected body of spring here we get center of the catapult connectedBody.transform.
        rigidbody2D = this.GetComponent<Rigidbody2D>();
        //and will reference to this rigidbody2D take this rigidbody bind it to RigidBody2D
        startPosition = this.transform.position;

        if (PlayerPrefs.HasKey("HighScore"))
        {
            highScoreText.text = "" + PlayerPrefs.GetInt("HighScore");
        }
        else
        {
            highScoreText.text = "" + 0;
        }
    }

    void Start()
    {
        SetUpLine();
    }

    /// <summary>
    /// Must run before the first drag. Until then maxStretchSqr is 0, both rays start at world zero
    /// and the band ends are unset.
    /// </summary>
    public void SetUpLine()
    {
        LineRendererSetup();
        //create two rays
        rayToMouse = new Ray(catapult.position, Vector3.zero);
        //ray to mouse will be cast from center of the catapult to the mouse ot to projectile here is origin  catapult.position and direction
        // we want current ray to mouse it potitn to the mouse not 0 direction.
        leftCatapultToProjectile = new Ray(catapultLineFront.transform.position, Vector3.zero);

        //For optimisation
        maxStretchSqr = maxStretch * maxStretch;
        // circleRadius lets the band reach past the ball's centre to its far edge.
        circleRadius = this.GetComponent<CircleCollider2D>().radius;
    }

    public void TouchDown() //Mouse or finger click process goes here.
    {
        if (spring != null)
        {
            // The spring is off while the ball is held, so it doesn't fight the pointer-driven
            // position.
            spring.enabled = false;
            clickedOn = true;
            isDownPerform = true;
        }
    }

    public void TouchUp() //Mouse or finger click release goes here.
    {
        // A release with no matching press is ignored. isDrag marks the ball as launched, and
        // targets only count hits while it is true.
        if (spring != null && isDownPerform)
        {
            isDrag = true;
            spring.enabled = true;
            // Only now does physics move the ball; Update reads isKinematic false as "in flight".
            rigidbody2D.isKinematic = false;
            clickedOn = false;
            isDownPerform = false;
        }
    }

    void Update()
    {
        if (clickedOn) //if object is clicked which process is still continued
            Dragging();

        // Once the ball is released and its speed drops below last frame's, it has passed the
        // anchor, so the spring is destroyed and the ball flies free. After that spring compares
        // null, and band updates stop until a wall hit adds a new joint.
        if (spring != null)
        {
            //if our rigidbody2D is not kinematic mine be careful we ware not project to hit it.
            if (rigidbody2D.isKinematic == false)
            {
                //if the previous velocity is greater than the current velocity then     
                if (prevVelocity.sqrMagnitude > rigidbody2D.velocity.sqrMagnitude)
                {
                    //we destroy our spring joint 2D and assing it equel to the previous velocity
                    Destroy(spring);
                    // Restoring last frame's velocity undoes the braking the spring applied this
                    // frame.
                    rigidbody2D.velocity = prevVelocity;
                }
            }
            //if our click on is false which means we don t have our object and we dragging it we copy the currrent velocity to the prev velocity.
            if (!clickedOn)
                prevVelocity = rigidbody2D.velocity;

            //here we update each frame line to connect to the catapult and have the band when you realise the object band it will return to the center.
            LineRendererUpdate();
        }
    }

    void LineRendererSetup()//this helps our line to attach to the Stick our bird
    {
        //we orginally the positions of left and right so we can assgn the
        //end here popines of the line rendered from thoate points.
        Vector3 leftCatapultPosition = new Vector3(catapultLineFront.transform.position.x,
                                                    catapultLineFront.transform.position.y + catapultLineFront.transform.localScale.y - 0.5f,
                                                    catapultLineFront.transform.position.z);

        // Each band end sits on top of its post at y + localScale.y - 0.5. For example, a post at
        // y 1 with scale 2 gives 2.5.
        Vector3 rightCatapultPosition = new Vector3(catapultLineBack.transform.position.x,
                                                    catapultLineBack.transform.position.y + catapultLineBack.transform.localScale.y - 0.5f,
                                                    catapultLineBack.transform.position.z);

        // here we assing positions of the band to the two positions we found initialy.
        catapultLineFront.SetPosition(0, leftCatapultPosition);
        catapultLineBack.SetPosition(0, rightCatapultPosition);

        // We are looking for the sorting layer we created for the catapult and call this here.
        catapultLineFront.sortingLayerName = "Foreground";
        catapultLineBack.sortingLayerName = "Foreground";

        // The front band draws above the back band.
        catapultLineFront.sortingOrder = 3;
        catapultLineBack.sortingOrder = 1;

        catapultLineBack.enabled = true;
        catapultLineFront.enabled = true;
    }

    void Dragging() //here dragging function to handle how the bird dragged only when object clicked is to be true.
    {
        // mousePosition has z 0, so the point lands on the camera's plane; z is forced to 0 below.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector2 catapultToMouse = mousePos - catapult.position;  //mousePos take now current position - center postion and this one figure out our distance from the spring.
        //so now the catapult to Mouse will represented how the spring to the mouse and we need to limit that distance 
        //becuse if dont limit it will be too far.

        if (catapultToMouse.sqrMagnitude > maxStretchSqr)
        {
            // Ray.direction is normalized on assignment, so GetPoint(maxStretch) clamps the drag
            // to a circle. With maxStretch 3, a pointer 4 units out puts the ball 3 units out on
            // the same line. The squared comparison skips a square root.
            rayToMouse.direction = catapultToMouse;
            mousePos = rayToMouse.GetPoint(maxStretch);  //normalize the vector and using it to get our point and we need set max stretch 
                                                         //in to unity I set max stretch equals to 3.
        }

        //Project ball sent the center of the spring.
        mousePos.z = 0f;
        // Position is set directly while held, with the spring disabled and the body kinematic.
        transform.position = mousePos;  //we telling that projecttile.transform= transform.position which script change its positon.
    }

    /// <summary>
    /// Both bands meet at one point taken from the front post's ray. Adding circleRadius puts it on
    /// the far side of the ball, so 2 units away with radius 0.5 gives 2.5.
    /// </summary>
    void LineRendererUpdate()
    {
        //because our currect position of the object thea transform.position is in vector3 we need to convert to vector.
        Vector2 catapultToProjectile = transform.position - catapultLineFront.transform.position;

        //Now we have different direction from left and right to projectiles and to the projectile we need play with two rays.
        leftCatapultToProjectile.direction = catapultToProjectile;

        // We need to calculate the points of the first band on the first band on our projectile. we used catapult to projectile magnitude
        //plus circle Radius and get our points especially how long this position for the lines we are looking to set from the bird.
        Vector3 holdPoint = leftCatapultToProjectile.GetPoint(catapultToProjectile.magnitude + circleRadius);

        //we use it to set our first joint first band first point to take 0 to set it to 1.
        catapultLineFront.SetPosition(1, holdPoint);
        catapultLineBack.SetPosition(1, holdPoint);
    }

    /// <summary>
    /// Shows the pause panel when the throws run out, then saves the score if it beats the stored
    /// high score. int.Parse throws if the tvScore text is not a whole number.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        pausePanel.SetActive(true);
        pausePanel.GetComponent<Animator>().Play("SlideIn");
        yield return StartCoroutine(CoroutineUtil.WaitForRealSecond(1.0f));
        if (PlayerPrefs.HasKey("HighScore"))
        {
            if (int.Parse(tvScore.text) > PlayerPrefs.GetInt("HighScore"))
            {
                PlayerPrefs.SetInt("HighScore", int.Parse(tvScore.text));
            }
        }
        else
        {
            PlayerPrefs.SetInt("HighScore", int.Parse(tvScore.text));
        }

        // Time keeps running when the level is cleared.
        if (!GamePlayController.instance.isLevelCleared)
            Time.timeScale = 0;
    }

    void OnTriggerEnter2D(Collider2D target) //play with collider here we called when our bird wooden block tombstone collider stopping
    {
        // A wall only ends a throw while the ball is non-kinematic, i.e. in flight. A kinematic
        // touch only logs.
        if (target.tag=="LeftWall" || target.tag == "TopWall" || target.tag == "BottomWall")
        {
            if (rigidbody2D.isKinematic == false)
            {
                isDrag = false;

                // The guard keeps extra throws from indexing past BallImages.
                if (countThrow < GamePlayController.instance.BallImages.Length)
                {
                    GamePlayController.instance.BallImages[countThrow].gameObject.SetActive(false);
                }
                countThrow++;

                // "Ball" holds the throw limit. Reaching it ends the level, and fewer resets the
                // ball. A missing key reads 0.
                if (countThrow == PlayerPrefs.GetInt("Ball"))
                {
                    StartCoroutine(PlayAnimation());
                }
                else if (countThrow < PlayerPrefs.GetInt("Ball"))
                {
                    transform.position = startPosition;

                    rigidbody2D.isKinematic = true;
                    rigidbody2D.velocity = Vector2.zero;
                    // The launch destroyed the old joint, so a new one is added and reattached to
                    // tempObj with a fixed anchor. isKinematic keeps the ball at rest until the
                    // next drag.
                    this.gameObject.AddComponent<SpringJoint2D>();
                    this.gameObject.GetComponent<SpringJoint2D>().connectedBody = tempObj.GetComponent<Rigidbody2D>();
                    spring = this.GetComponent<SpringJoint2D>();
                    spring.distance = 0.005f;
                    spring.frequency = 5f;  //this attach to the catapult give us the spring effect lower number give us more spring effect higher give more rigid effect.                                         
                    spring.connectedAnchor = new Vector2(-0.27f, 0.63f);
                }
            }
            else
            {
                Debug.Log("Bottom Wall Touch");
            }
        }
    }
}
