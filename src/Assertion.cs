using UnityEngine;

class Assertion
{
	/// <summary>
	/// Stops the caller with an error naming what is missing.
	/// </summary>
	public static void AssertNotNull(object o, string what)
	{
		if(o == null || (o is Object && (Object) o == null))
		{
			Debug.LogError("Assertion failed: " + what + " is null");
			throw new System.NullReferenceException(what + " is null");
		}
	}
}
