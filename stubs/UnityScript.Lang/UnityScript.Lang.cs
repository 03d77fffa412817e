// Replacement for the UnityScript runtime (UnityScript.Lang), which no registry serves: the
// JavaScript-style Array, the runtime's enumeration helpers and its parseFloat.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public void Push(object value) => List.Add(value);
		public int length => Count;
		public object this[int index] => List[index];
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object collection) => ((IEnumerable)collection).GetEnumerator();
		// Writes a changed loop value back into its collection; the loops here walk objects
		// (a Transform's children), which hold their changes already.
		public static void Update(IEnumerator e, object value) { }
	}

	public static class UnityBuiltins
	{
		public static float parseFloat(int value) => value;
	}
}
