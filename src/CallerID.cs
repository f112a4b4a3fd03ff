/*
 * Declares an empty CallerID class for Utility to serialize and read back.
 */
using System;

namespace CallerIDObjects
{
	/// <summary>
	/// Binary serialization requires this attribute on each type it writes.
	/// </summary>
	[Serializable]
	public class CallerID
	{
	}
}
