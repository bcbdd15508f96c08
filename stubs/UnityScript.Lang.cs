// Replacement for UnityScript.Lang.Array (UnityScript's runtime is served by no registry):
// a growable list of objects with the members that the converted scripts call.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : List<object>
	{
		public int length => Count;
		public void Push(object value) => Add(value);
	}
}
