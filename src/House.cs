using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Выдает таблицу улучшений по именам дочерних объектов
/// </summary>
public class House : MonoBehaviour
{
    public Dictionary<string, GameObject> upgrades = new Dictionary<string, GameObject>();
    private void Awake()
    {
        // Only direct children are added; with duplicate names the later child replaces the
        // earlier one.
        foreach (Transform child in transform)
        {
            upgrades[child.gameObject.name] = child.gameObject;
        }
    }
}
