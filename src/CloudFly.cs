/*
 * Each cloud starts at a random point in its band with a random speed from 30 to 80 and drifts
 * right every physics step. Once it passes maxX it re-enters at the left edge at a new random
 * height.
 */
using UnityEngine;

public class CloudFly : MonoBehaviour
{
    float minSpeed = 30;
    float maxSpeed = 80;
    /// <summary>
    /// Start overwrites this value before the first physics step.
    /// </summary>
    float speed = 50;

    // диапазон Y
    float minY = 120;
    float maxY = 350;

    //Диапазон Х
    float minX = -1200;
    float maxX = 1200;
   

    void Start()
    {
        //Существуют в установленном диапазоне и с хаотичной скоростью
        transform.localPosition = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), transform.localPosition.z);
        speed = Random.Range(minSpeed, maxSpeed);
    }

    private void FixedUpdate()
    {
        //Плывут слева направо
        transform.Translate(new Vector3(Time.fixedDeltaTime * speed, 0, 0));
        if (transform.localPosition.x > maxX)
        {
            //Зацикленность
            transform.localPosition = new Vector3(minX, Random.Range(minY, maxY), transform.localPosition.z);
        }

    }
}
