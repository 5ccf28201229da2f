// A plain stand-in for UnityScript's Array, which ships with the Unity engine, so that the scripts run here.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang {
	public class Array {
		List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public object this[int index] {
			get { return items[index]; }
			set { while (items.Count <= index) items.Add(null); items[index] = value; }
		}

		// Items are ordered as numbers, ints and floats alike.
		public void Sort() { items.Sort((a, b) => Convert.ToDouble(a).CompareTo(Convert.ToDouble(b))); }

		public void Shift() { items.RemoveAt(0); }
	}
}
