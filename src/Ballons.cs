using UnityEngine;

public class Ballons : MonoBehaviour
{
    public Transform[] ballons;
    public int ballonsAmount = 0;
    public void BallonsStart()
    {
        //создание воздушных шаров на старте
        for (int i = 0; i < ballonsAmount; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so every prefab can be
            // chosen.
            Instantiate(ballons[Random.Range(0, ballons.Length)], transform);
        }
    }
}
