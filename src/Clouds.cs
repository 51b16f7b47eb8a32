using UnityEngine;

public class Clouds : MonoBehaviour
{
    public Transform[] clouds;
    public int cloudsAmount = 0;

   
    void Start()
    {
        //Создаются облака в установленном диапазоне
        for (int i = 0; i <= cloudsAmount; i++)
        {
            // The int overload of Random.Range excludes the last prefab, and the <= loop creates
            // cloudsAmount + 1 clouds.
            Instantiate(clouds[Random.Range(0, clouds.Length - 1)], transform);
        }
    }
}
