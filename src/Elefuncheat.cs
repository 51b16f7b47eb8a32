/*
 * A Unity component that only holds a prefab reference serialized for the Inspector, with no
 * behaviour of its own.
 */
using UnityEngine;

public class Elefuncheat : MonoBehaviour
{
    [SerializeField] private GameObject _cheatPrefab;
}
