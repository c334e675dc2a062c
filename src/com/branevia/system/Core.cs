using System;
using System.Collections;
using System.Collections.Generic;

namespace com.branevia.system
{
	/// <summary>
	///
	///     #PACKAGE: com.branevia.system
	///     #FILENAME: Core.cs
	///     #CLASS: Core
	///
	/// </summary>
	public class Core
	{
		public static CoroutineBehavior coroutineBehavior;
		
		/// <summary>
		/// 	#CONSTANT: _IUpdateableType
		/// 	#TYPE: System.Type
		/// 	#SYNTAX: protected static System.Type _IUpdateableType;
		///     #DESCRIPTION: Type cache
		/// </summary>
		protected static Type _IUpdateableType;
		
		/// <summary>
		/// 	#STATIC VARIABLE: _table
		/// 	#TYPE: Dictionary
		/// 	#SYNTAX: protected static Dictionary<Type, List<object>> _table;
		///		#DESCRIPTION: Framework's main dictionary
		/// </summary>
		protected static Dictionary<Type, List<object>> _table;
		
		/// <summary>
		/// 	#CONSTRUCTOR
		/// 	#SYNTAX: static Core();
		///     #DESCRIPTION: Class constructor
		/// </summary>
		static Core() {
			_table = new Dictionary<Type, List<object>>();
			// Only IUpdateable gets a list here, so calling Add, Remove, Count, Contains or Clear
			// with any other T throws KeyNotFoundException.
			_table[_IUpdateableType = typeof(IUpdateable)] = new List<object>();
		}
		
		/// <summary>
		/// 	#METHOD: Add
		/// 	#SYNTAX: public static void Add&lt;T&gt;( object p_node );
		///     #DESCRIPTION: Adds a node to base
		/// 	#PARAM: p_node object, the node to be added
		/// </summary>
		public static void Add<T>( object p_node )
		{
			List<object> _l = _table[ typeof(T) ];
			// Adding the same object again is ignored, so each node appears at most once and is
			// updated once per frame.
			if ( _l.IndexOf( p_node ) >= 0 ) return;
			_l.Add( p_node );
		}
		
		/// <summary>
		/// 	#METHOD: Remove
		/// 	#SYNTAX: public static void Remove&lt;T&gt;( object p_node );
		///     #DESCRIPTION: Removes a node from base
		/// 	#PARAM: p_node object, the node to be removed
		/// </summary>
		public static void Remove<T>( object p_node )
		{
			List<object> _l = _table[ typeof(T) ];
			if ( _l.IndexOf( p_node ) < 0 ) return;
			_l.Remove( p_node );
		}
		
		/// <summary>
		/// 	#METHOD: Count
		/// 	#SYNTAX: public static int Count&lt;T&gt;()
		/// 	#DESCRIPTION Count
		///		#RETURN Int
		/// </summary>
		public static int Count<T>(){
			List<object> _l = _table[ typeof(T)];
			return _l.Count;
		}
		
		/// <summary>
		/// 	#METHOD: Count
		/// 	#SYNTAX: public static int Count&lt;T, U&gt;()
		/// 	#DESCRIPTION Count
		///		#RETURN Int
		/// ATENTION: This method is slow. I don't use it whithin the Core.
		/// Use it carefully.
		/// </summary>
		public static int Count<T, U>( ) {
			List<object> _l = _table[ typeof(T) ];
			int _r = 0;
			foreach ( object _n in _l ) {
				if ( _n is U ) _r ++;
			}
			return _r;
		}
		
		/// <summary>
		/// 	#METHOD: Contains
		/// 	#SYNTAX: public static bool Contains&lt;T&gt; ( object p_node );
		///     #DESCRIPTION: Checks if exists a node within base
		/// 	#PARAM: p_node object, the node to be checked
		///		#RETURN: bool
		/// </summary>
		public static bool Contains<T>( object p_node )
		{
			// An object that is not a T can never be in that list, so the lookup is skipped.
			if ( !( p_node is T ) ) return false;
			Type t = typeof( T );
			if ( _table[t].Count == 0 ) return false;
			return _table[t].IndexOf( p_node ) >= 0;
		}
		
		/// <summary>
		/// 	#METHOD: Clear
		/// 	#SYNTAX: public static void Clear&lt;T&gt;();
		/// 	#DESCRIPTION: Remove all registered objects related to a specified type
		/// </summary>
		public static void Clear<T>()
		{
			Type t = typeof( T );
			_table[t].Clear();
		}
		
		/// <summary>
		/// 	#METHOD: Clear
		/// 	#SYNTAX: public static void Clear&lt;T, U&gt;( );
		/// 	#DESCRIPTION: Clear
		/// </summary>
		public static void Clear<T, U>( )  {
			Type t = typeof( T );
			List<object> l = _table[t];
			// Stepping i back after a removal means the element that slides into index i still
			// gets checked.
			for ( int i = 0; i < l.Count; i++ ) {
				object o = l[i];
				if ( o is U ) {
					l.Remove(o);
					i--;
				}
			}
		}
		
		/// <summary>
		/// 	#METHOD: Update
		/// 	#SYNTAX: public static void Update();
		/// 	#DESCRIPTION: Update.
		/// </summary>
		public static void Update()
		{
			List<object> _l = _table[ _IUpdateableType ];
			// The count is read on every pass, so nodes added during an update get updated in that
			// same pass.
			for ( int i=0; i<_l.Count; i++ ) ((IUpdateable)_l[i]).Update();
		}

		//Corrutinas
		
		public static void RunCoroutine(IEnumerator coroutine) {
			// Throws until a CoroutineBehavior has run Awake and set coroutineBehavior.
			coroutineBehavior.StartCoroutine(coroutine);
		}

	}
}
