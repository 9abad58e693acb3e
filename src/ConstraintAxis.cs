/*
 * Serializable enum listing the three axes X, Y and Z.
 */
using UnityEngine;
using System;

[Serializable]
public enum ConstraintAxis
{
	X,
	Y,
	Z
}
