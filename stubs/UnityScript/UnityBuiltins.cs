// Stand-in for the UnityScript runtime's built-in functions and enumerator services.
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static int parseInt(int value)
		{
			return value;
		}

		public static float parseFloat(string value)
		{
			return float.Parse(value, CultureInfo.InvariantCulture);
		}
	}

	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		// Enumerates a list by index, so that Update can replace the current element.
		class ListEnumerator : IEnumerator
		{
			public IList list;
			public int index = -1;
			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
		}

		public static IEnumerator GetEnumerator(object collection)
		{
			if (collection is IList) return new ListEnumerator { list = (IList)collection };
			if (collection is IEnumerable) return ((IEnumerable)collection).GetEnumerator();
			return new object[] { collection }.GetEnumerator();
		}

		public static void Update(IEnumerator enumerator, object newValue)
		{
			ListEnumerator e = enumerator as ListEnumerator;
			if (e == null) throw new InvalidOperationException("the collection can't be updated while enumerated");
			e.list[e.index] = newValue;
		}
	}
}
