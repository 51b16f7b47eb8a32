/*
 * Cake layer that also carries a CrackerType, exposed through IType.
 */
using System;
using UnityEngine;

public class Cracker : CakeLayer, IType<CrackerType>
{
	[SerializeField]
	private CrackerType type;
	public CrackerType Type { get => type; set => type = value; }
}
