using UnityEngine;

public class ProjectileFollow : MonoBehaviour
{
    public Transform projectile;    //reference to projectile
    public Transform farLeft, farRight;

    // Update is called once per frame
    void Update()
    {
        Vector3 targetPos = transform.position;//get x positon in transcam
        targetPos.x = projectile.position.x;
        // Only x follows the ball, kept between farLeft and farRight; y and z stay put. Expects
        // farLeft.x <= farRight.x.
        targetPos.x = Mathf.Clamp(targetPos.x, farLeft.position.x, farRight.position.x);    //here we control from low and hight posible 
        transform.position = targetPos;
    }
}
