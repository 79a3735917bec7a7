// Stand-in for the UnityScript runtime's Array (UnityScript.Lang): a growable list of objects.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array() { }

		// UnityScript's capacity constructor: an array of that many empty (null) slots.
		public Array(int capacity)
		{
			for (int i = 0; i < capacity; i++) InnerList.Add(null);
		}

		public Array(params object[] items)
		{
			InnerList.AddRange(items);
		}

		public static implicit operator Array(System.Array items)
		{
			Array result = new Array();
			result.InnerList.AddRange(items);
			return result;
		}

		public int length
		{
			get { return InnerList.Count; }
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
			set { InnerList[index] = value; }
		}

		public int Push(object item)
		{
			InnerList.Add(item);
			return InnerList.Count;
		}

		public void Add(object item)
		{
			InnerList.Add(item);
		}

		public System.Array ToBuiltin(Type type)
		{
			return InnerList.ToArray(type);
		}
	}
}
