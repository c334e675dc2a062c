using System;
using UnityEngine;

namespace com.branevia.system
{
	/// <summary>
	///
	///     #PACKAGE: com.branevia.system
	///     #FILENAME: Timer.cs
	///     #CLASS: Timer
	///
	/// </summary>
	public class Timer : IUpdateable
	{
		protected float _delay;
		protected float _start;
		protected Action _callback;
		
		/// <summary>
		/// 	#CONSTRUCTOR
		/// 	#SYNTAX: public Timer( float p_delay, Action p_callback );
		///     #DESCRIPTION: Starts a timer that calls p_callback once, p_delay seconds (scaled time) from now
		/// </summary>
		public Timer( float p_delay, Action p_callback )
		{
			_delay = p_delay;
			_callback = p_callback;
			_start = Time.time;
			Core.Add<IUpdateable>( this );
		}
		
		/// <summary>
		/// 	#STATIC PROPERTY: count
		///     #DESCRIPTION: Number of timers still registered with Core
		/// </summary>
		public static int count {
			get { return Core.Count<IUpdateable, Timer>(); }
		}
		
		/// <summary>
		/// 	#METHOD: Clear
		/// 	#SYNTAX: public static void Clear();
		///     #DESCRIPTION: Stops every running timer; none of them calls back
		/// </summary>
		public static void Clear()
		{
			Core.Clear<IUpdateable, Timer>();
		}
		
		/// <summary>
		/// 	#METHOD: Update
		/// 	#SYNTAX: public void Update();
		///     #DESCRIPTION: Calls back once the delay has passed since the timer was made
		/// </summary>
		public void Update()
		{
			if ( Time.time - _start < _delay ) return;
			// Removed before calling back, so the callback may start new timers or clear them all.
			Core.Remove<IUpdateable>( this );
			if ( _callback != null ) _callback();
		}
	}
}
