/*
 * Four character poses: Hello, Look, Miss and Stand; Hello is the default.
 */
using UnityEngine;

public enum PoseState
{
	Hello,
	Look,
	Miss,
	Stand,
}
