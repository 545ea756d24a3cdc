// Stand-in of UnityScript's Array: a growable list of untyped values, as the scripts converted from UnityScript
// use it. Like a JavaScript array, writing past the end grows it (the new slots hold null). Written from the
// game's calls only.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array()
		{
		}

		public Array(params object[] items)
		{
			InnerList.AddRange(items);
		}

		public int length
		{
			get { return Count; }
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (InnerList.Count <= index) InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		/// <summary>Adds at the end and returns the new length.</summary>
		public int push(object value)
		{
			return InnerList.Add(value) + 1;
		}

		public int Push(object value)
		{
			return push(value);
		}

		public void Add(object value)
		{
			InnerList.Add(value);
		}

		public void clear()
		{
			InnerList.Clear();
		}

		/// <summary>The values as a typed array (e.g. int[] for typeof(int)); a value that isn't of that type throws InvalidCastException.</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, Count);
			InnerList.CopyTo(result);
			return result;
		}

		/// <summary>A typed array's values as an Array; null stays null.</summary>
		public static implicit operator Array(System.Array values)
		{
			if (values == null) return null;
			var result = new Array();
			foreach (object value in values) result.InnerList.Add(value);
			return result;
		}
	}
}
