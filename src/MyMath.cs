/*
 * Static helpers for binomials, angles and distances on the horizontal XZ plane, projecting a
 * point along a ray, bool/int conversion, and unclamped linear interpolation.
 */
using UnityEngine;

public static class MyMath {
	/// <summary>
	/// Works from factorials: index 2 with max 4 gives 24 / (2 * 2) = 6. A long holds factorials
	/// only up to 20.
	/// </summary>
	public static float Binomial(int index, float max) {
		return MyMath.Factorial((long)max) / (MyMath.Factorial(index) * MyMath.Factorial((long)(max - index)));
	}

	public static long Factorial(long number)
	{
		long rval=1;
		long i = 1;
		
		// The do-while runs at least once, so 0 and negative inputs return 1.
		do
		{
			rval = rval * i;
			i = i + 1;
		}while (i <= number);
		
		return rval; 
	}

	public static float AngleOnSameHeight(Vector3 origin, Vector3 target) {
		// Gives degrees from +Z toward +X and ignores height; a target straight along +X gives 90.
		return Mathf.Atan2((target.x - origin.x), (target.z - origin.z)) * Mathf.Rad2Deg;
	}

	public static float AngleFromDirection(Vector3 direction) {
		return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
	}

	public static float Distance2D(float x1, float y1, float x2, float y2) {
		return Mathf.Sqrt(Mathf.Pow((x1 - x2), 2) + Mathf.Pow((y1 - y2), 2));
	}

	public static float DistanceOnSameHeight(Vector3 position1, Vector3 position2) {
		return Distance2D(position1.x, position1.z, position2.x, position2.z);
	}

	public static Vector3 GetLinearPositionAtY(Vector3 position, Vector3 direction, float targetY) {
		// Solves position.y + direction.y * t = targetY, so direction.y must be nonzero.
		float _time = (targetY - position.y) / direction.y;
		return position + direction * _time;
	}

	public static Vector3 GetLinearPositionAtZ(Vector3 position, Vector3 direction, float targetZ) {
		float _time = (targetZ - position.z) / direction.z;
		return position + direction * _time;
	}

	public static bool IntToBool(int i)
	{
		if (i == 0)
			return false;
		else
			return true;
	}
	
	public static int BoolToInt(bool b)
	{
		if (b == false)
			return 0;
		else
			return 1;
	}

	public static Vector3 Lerp(Vector3 _from, Vector3 _to, float _t) {
		return _from + (_to - _from) * _t;
	}

	public static int Lerp(int _from, int _to, float _t) {
		return (int)(_from + (_to - _from) * _t);
	}
}
