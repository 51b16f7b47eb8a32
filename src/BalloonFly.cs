/*
 * Each balloon starts at a random point below the visible band with a random rise speed and sway
 * limit. Every physics step it rises along its own up axis while swinging, and it destroys itself
 * once it leaves the band.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class BalloonFly : MonoBehaviour
{

    float speed;
    float rotate;


    float minSpeed = 200;
    float maxSpeed = 500;

    float minX = -1200;
    float maxX = 1200;
    float minY = -450;
    float maxY = -2000;

    float deadlineY = 450;

    float minRotate = 0.05f;
    float maxRotate = 0.3f;
    float speedRotate = 50;

    void Start()
    {
        transform.localPosition = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), transform.localPosition.z);
        speed = Random.Range(minSpeed, maxSpeed);
        rotate = Random.Range(minRotate, maxRotate);

    }

    private void FixedUpdate()
    {
        //Летят вверх за экран и исчезают
        transform.Translate(new Vector3(0, Time.fixedDeltaTime * speed, 0));
        transform.Rotate(new Vector3(0, 0, Time.fixedDeltaTime * speedRotate));
        // rotation.z is the quaternion component, the sine of half the turn about z, so a limit of
        // 0.3 turns back near 35 degrees; flipping speedRotate reverses the swing.
        if (transform.rotation.z > rotate || transform.rotation.z < -rotate)
        {
            speedRotate *= -1;
        }
        var X = transform.localPosition.x;
        var Y = transform.localPosition.y;


        // Because maxY lies below minY, the middle test catches only Y under -2000.
        if (Y > deadlineY || ((Y < minY && Y < maxY)) || (X > maxX || X < minX))
        {
            Destroy(gameObject);
        }
    }
}
