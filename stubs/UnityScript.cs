// Stand-in for UnityScript's Array: a list of objects with Add, Remove and slice.
namespace UnityScript.Lang {
	public class Array : System.Collections.ArrayList {
		public Array slice(int start) {
			var a = new Array();
			a.AddRange(GetRange(start, Count - start));
			return a;
		}
	}
}
