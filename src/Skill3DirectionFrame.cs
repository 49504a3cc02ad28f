/*
 * Each frame packs the fog pivot's world position into x, y and z and its distance to the fog
 * range transform into w, then passes that vector to the callback when one is set.
 */
using System;
using UnityEngine;

public class Skill3DirectionFrame : MonoBehaviour
{
	public Transform FogPivot;
	public Transform FogRange;

	public Color FogColor;

	private Vector4 FPivot = new Vector4(0, 0, 0, 1);

	public Action<Vector4> OnUpdateCallback;

	private void Update()
	{
		Vector4 pivot = FogPivot.position;
		float distance = Vector3.Distance(pivot, FogRange.position);

		FPivot.x = pivot.x;
		FPivot.y = pivot.y;
		FPivot.z = pivot.z;
		FPivot.w = distance;

		if(null != OnUpdateCallback)
		{
			OnUpdateCallback(FPivot);
		}
	}
}
