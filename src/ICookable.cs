/*
 * Lets an object be prepared from a type and a sprite, reporting the outcome as a bool.
 */
using UnityEngine;

public interface ICookable<T>
    {
        bool Prepare(T type, Sprite sprite);
    }
