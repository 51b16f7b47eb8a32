/*
 * Cake layer that also carries a JellyType, exposed through IType.
 */
using System;
using UnityEngine;

public class Jelly : CakeLayer, IType<JellyType>
{
	[SerializeField]
	private JellyType type;
	[SerializeField]
	public JellyType Type { get => type; set => type = value; }
}
