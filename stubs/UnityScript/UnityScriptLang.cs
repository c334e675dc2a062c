// Stand-in for UnityScript's runtime: the growing script Array and enumeration helpers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	// A list of objects that grows when an index past its end is written.
	public class Array : IEnumerable
	{
		private readonly List<object> items = new List<object>();

		public int length
		{
			get { return items.Count; }
		}

		// Reading past the end throws; writing past the end fills the gap with null.
		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				if (index < 0) throw new ArgumentOutOfRangeException("index");
				while (items.Count <= index) items.Add(null);
				items[index] = value;
			}
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		// Returns the new length.
		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public int push(object value)
		{
			return Push(value);
		}

		// Removes and returns the last element.
		public object Pop()
		{
			if (items.Count == 0) throw new InvalidOperationException("Pop on an empty Array.");
			int last = items.Count - 1;
			object value = items[last];
			items.RemoveAt(last);
			return value;
		}

		public void Clear()
		{
			items.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		// Elements joined by "," (null elements print as nothing).
		public override string ToString()
		{
			return string.Join(",", items);
		}

		// Walks the array by index; UnityRuntimeServices.Update writes the current slot back.
		internal sealed class Enumerator : IEnumerator
		{
			private readonly Array array;
			private int index = -1;

			internal Enumerator(Array array)
			{
				this.array = array;
			}

			public object Current
			{
				get
				{
					if (index < 0 || index >= array.items.Count) throw new InvalidOperationException("Enumerator is not on an element.");
					return array.items[index];
				}
			}

			public bool MoveNext()
			{
				if (index < array.items.Count) index++;
				return index < array.items.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			internal void SetCurrent(object value)
			{
				array[index] = value;
			}
		}
	}

	// Helpers the compiled scripts call for `for (x in collection)` loops.
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) throw new ArgumentNullException("obj");
			IEnumerator enumerator = obj as IEnumerator;
			if (enumerator != null) return enumerator;
			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable != null) return enumerable.GetEnumerator();
			throw new ArgumentException("Cannot enumerate an object of type " + obj.GetType().FullName + ".", "obj");
		}

		// Stores the loop variable's value back into the element the enumerator is on, when the
		// enumerator walks a script Array; other enumerators are left as they are.
		public static void Update(IEnumerator enumerator, object newValue)
		{
			Array.Enumerator arrayEnumerator = enumerator as Array.Enumerator;
			if (arrayEnumerator != null) arrayEnumerator.SetCurrent(newValue);
		}
	}
}
