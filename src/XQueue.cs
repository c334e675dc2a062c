/*
 * Queue types built on List; the generic one appends in Enqueue and takes index 0 in Dequeue.
 */
using System.Collections;
using System.Collections.Generic;

using com.branevia.system;

public class XQueue : List<object>
{
}

public class XQueue<T> : List<T>
{
	public XQueue() : base() { }
	public XQueue( int capacity) : base( capacity ) { }
	public XQueue( IEnumerable<T> collection) : base( collection ) { }
	public void Enqueue(T p_item) {
		Add(p_item);
	}
	
	public T Dequeue() {
		// On an empty queue the index 0 read throws before anything is removed.
		T result = this[0];
		this.RemoveAt(0);
		return result;
	}
	
	/// <summary>
	/// The items between brackets, "[]" when the queue is empty.
	/// </summary>
	public override string ToString() {
      string result = this.Count == 0 ? "[]" : "[";
      for ( int i=0;i<this.Count;i++ ) {
      	// Items 1 and 2 give "[1,2]".
      	result += this[i].ToString()
						+ ( i >= this.Count - 1 ? "]" : ",");
      }
      return result;
   }
}
