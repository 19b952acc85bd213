/*
 * Precomputes a cubic Bézier curve in polynomial form and a table of cumulative chord lengths, so
 * that point(u) returns positions spaced evenly by distance instead of by the raw curve parameter.
 * The constructor fills the table once. point maps u through the table with a binary search and
 * then evaluates the polynomial.
 */
using UnityEngine;

public class LTBezier
{
	public float length;

	private Vector3 a;

	private Vector3 aa;

	private Vector3 bb;

	private Vector3 cc;

	private float len;

	private float[] arcLengths;

	public LTBezier(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float precision)
	{
		this.a = a;
		// Coefficients of the expanded cubic a + cc·t + bb·t² + aa·t³, which bezierPoint evaluates
		// in Horner form.
		this.aa = -a + 3f * (b - c) + d;
		this.bb = 3f * (a + c) - 6f * b;
		this.cc = 3f * (b - a);
		this.len = 1f / precision;
		// A precision of 0.05 gives len 20 and 21 entries, each the summed straight-line distance
		// up to sample i.
		this.arcLengths = new float[(int)(this.len + 1f)];
		this.arcLengths[0] = 0f;
		Vector3 previous = a;
		float totalLength = 0f;
		for (int i = 1; i <= this.len; i++)
		{
			Vector3 current = this.bezierPoint(i * precision);
			totalLength += (previous - current).magnitude;
			this.arcLengths[i] = totalLength;
			previous = current;
		}
		this.length = totalLength;
	}



	/// <summary>
	/// Finds the last sample whose length does not exceed u times the total, then interpolates
	/// linearly. For example, with the table {0,4,10} and u of 0.5, the target 5 falls after index
	/// 1, giving (1 + 1/6) / 2 ≈ 0.583.
	/// </summary>
	private float map(float u)
	{
		float targetLength = u * this.arcLengths[(int)this.len];
		int low = 0;
		int high = (int)this.len;
		int index = 0;
		while (low < high)
		{
			index = low + (int)((high - low) / 2f);
			if (this.arcLengths[index] < targetLength)
			{
				low = index + 1;
			}
			else
			{
				high = index;
			}
		}
		if (this.arcLengths[index] > targetLength)
		{
			index--;
		}
		if (index < 0)
		{
			index = 0;
		}
		return (index + (targetLength - this.arcLengths[index]) / (this.arcLengths[index + 1] - this.arcLengths[index])) / this.len;
	}

	private Vector3 bezierPoint(float t)
	{
		return ((this.aa * t + this.bb) * t + this.cc) * t + this.a;
	}

	public Vector3 point(float t)
	{
		return this.bezierPoint(this.map(t));
	}
}
