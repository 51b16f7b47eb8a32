/*
 * Data component for one cake layer: its sprite, the name used in matching, and its layer type.
 */
using UnityEngine;

public class CakeLayer : MonoBehaviour
{
	public Sprite sprite;
	public string layerName;

	public CakeLayerType layerType;
}
