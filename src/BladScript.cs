/*
 * Moves a target vertically while alive. Once a released projectile tagged Bomb touches it, its
 * physics freeze so Update can swing and spin it by transform until a countdown destroys it. Start
 * picks the speed from FreeGamePlayController's clock, and OnTriggerEnter2D sets isDied, which
 * switches Update's branch.
 */
using UnityEngine;

public class BladScript : MonoBehaviour
{

    /// <summary>
    /// Only the first instance to wake is stored; later ones leave it unchanged.
    /// </summary>
    public static BladScript instance;
    public float speed;
    private Rigidbody2D myBody;
    public bool isDied;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private bool isFlying;
    public float time;
    private int angle;
    private float yPos;
    private Vector3 pos1, pos2;
    private float maxSpeed = 3.0f;
    bool captureHeight = true;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // This countdown only starts running once the target has died.
        time = 20.0f;
    }

    private void Start()
    {
        angle = 0;
        isDied = false;
        myBody = this.GetComponent<Rigidbody2D>();

        // The rounded absolute time picks the range; for example, 220 gives 4.5 to 5.5. Exactly
        // 150 passes none of the middle tests and falls to 1.0 to 4.0.
        if (Mathf.Abs(Mathf.Round(FreeGamePlayController.instance.time)) > 250)
        {
            speed = UnityEngine.Random.Range(5.5f, 6.5f);
        }
        else if (Mathf.Abs(Mathf.Round(FreeGamePlayController.instance.time)) > 200)
        {
            speed = UnityEngine.Random.Range(4.5f, 5.5f);
        }
        else if (Mathf.Abs(Mathf.Round(FreeGamePlayController.instance.time)) > 150)
        {
            speed = UnityEngine.Random.Range(3.5f, 5.0f);
        }
        else if (Mathf.Abs(Mathf.Round(FreeGamePlayController.instance.time)) < 150 && Mathf.Abs(Mathf.Round(FreeGamePlayController.instance.time)) > 100)
        {
            speed = UnityEngine.Random.Range(2.5f, 5.0f);
        }
        else
        {
            speed = UnityEngine.Random.Range(1.0f, 4.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDied)
        {
            if (isFlying)
            {                
                // The sign of scale y sets the direction: 1 moves up and -1 moves down, at speed
                // units per second.
                myBody.velocity = new Vector2(0, this.transform.localScale.y)*speed;
            }
        }
        else
        {
            
            // captureHeight stays true until the first frame after the hit takes the height.
            if (captureHeight)
            {
                yPos = this.transform.position.y;
                captureHeight = false;
                pos1 = new Vector3(-8.0f, yPos, 0.0f);
                pos2 = new Vector3(12.0f, yPos, 0.0f);
            }
            // The blend factor runs from 0 to 1 with sin, so the target sweeps from x = -8 to 12
            // and back about every 1.57 seconds.
            this.transform.position = Vector3.Lerp(pos1, pos2, (Mathf.Sin(4 * Time.time) + 1.0f) / 2.0f);
            
            // Only the last rotation set in the loop shows, so the target turns about 20 degrees
            // per frame.
            for (int i = 0; i < 20; i++)
            {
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
            time -= Time.deltaTime;

            // Mathf.Round gives 0 once time is 0.5 or below, about 19.5 seconds after the hit.
            if (Mathf.Round(time) == 0)
            {
                Destroy(this.gameObject);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Bomb" && ProjectileDragging.instance.isDrag && !isDied)
        {
            if (PlayerPrefs.GetInt("IsMusicOn") == 1)
            {
                audioSource.Play();
            }
            // Once kinematic with zero velocity, the body no longer fights the transform movement
            // in Update.
            this.GetComponent<CircleCollider2D>().isTrigger = false;
            this.GetComponent<Rigidbody2D>().isKinematic = true;
            this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            isDied = true;

            
        }
    }
    
}
