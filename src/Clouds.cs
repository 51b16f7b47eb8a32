using UnityEngine;

public class Clouds : MonoBehaviour
{
    public Transform[] clouds;
    public int cloudsAmount = 0;

   
    void Start()
    {
        //Создаются облака в установленном диапазоне
        for (int i = 0; i < cloudsAmount; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so every prefab can be
            // chosen.
            Instantiate(clouds[Random.Range(0, clouds.Length)], transform);
        }
    }
}
