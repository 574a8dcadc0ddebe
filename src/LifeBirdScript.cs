/*
 * Moves a bird vertically at a speed picked from FreeGamePlayController's elapsed time. A bomb hit
 * while ProjectileDragging reports a drag kills it: it plays a sound if music is on, becomes
 * physics-driven, spins, and calls BirdDiedScript's LifeIncrease. A dead bird is destroyed when it
 * reaches the bottom wall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class LifeBirdScript : MonoBehaviour
{
    public float speed;
    private Rigidbody2D myBody;
    private bool isDied;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private bool isFlying;
    [SerializeField]
    private Animator diedBirdAnim;

    private float leftBorder, rightBorder, bottomBorder, topBorder;

    private int angle;


    // Start is called before the first frame update
    void Start()
    {
        angle = 0;
        isDied = false;
        myBody = GetComponent<Rigidbody2D>();
        // Speed bands use the rounded absolute time: below 100 gives 1–5, below 200 gives 3–6,
        // otherwise 6–8. For example, a time of 150 falls in the 3–6 band.
        if (Mathf.Abs(Mathf.Round(FreeGamePlayController.instance.time)) < 100)
            speed = UnityEngine.Random.Range(1f, 5f);
        else if (Mathf.Abs(Mathf.Round(FreeGamePlayController.instance.time)) < 200)
            speed = UnityEngine.Random.Range(3f, 6f);
        else
            speed = UnityEngine.Random.Range(6f, 8f);

        // Viewport 0 and 1 are mapped at the bird's depth from the camera, giving the world-space
        // screen edges.
        var zDistance = (transform.position - Camera.main.transform.position).z;
        leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zDistance)).x;
        rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, zDistance)).x;
        bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zDistance)).y;
        topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, zDistance)).y;
    }


    // Update is called once per frame
    void Update()
    {


        if (isDied != true)
        {
            // Velocity takes its sign from localScale.y, so a negative scale flies downward.
            if (isFlying == true)
                myBody.velocity = new Vector2(0, transform.localScale.y) * speed;
        }
        else
        {
            // One degree per frame, wrapping at 360, so the spin speed depends on the frame rate.
            if (angle == 360)
            {
                angle = 0;
            }else
                angle++;
            gameObject.transform.rotation = Quaternion.Euler(0, 0, angle);

        }


    }


    IEnumerator DiedBirdAnim()
    {
        yield return CoroutineUtil.WaitForRealSecond(1f);

    }

    private void OnTriggerEnter2D(Collider2D target)
    {



        if (target.tag == "BottomWall" || target.tag == "TopWall")
        {
            // Only a dead bird is removed here, and only by the bottom wall.
            if (target.tag == "BottomWall" && isDied == true)
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
            }

        }



        // The isDied check stops a second hit from calling LifeIncrease again. The object named
        // "LifeBird" is never killed here.
        if (target.tag == "Bomb" && ProjectileDragging.instance.isDrag == true && isDied != true && gameObject.name != "LifeBird")
        {

            if (PlayerPrefs.GetInt("IsMusicOn") == 1)
            {
                audioSource.Play();
            }
            // Turning kinematic off hands motion to the physics engine, since Update stops setting
            // velocity once isDied is true.
            GetComponent<Rigidbody2D>().isKinematic = false;
            isDied = true;
            BirdDiedScript.instance.LifeIncrease();
        }
    }
}
