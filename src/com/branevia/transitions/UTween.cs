using UnityEngine;
using System;
using System.Collections.Generic;
using com.branevia.transitions.events;
using com.branevia.transitions.math;
using com.branevia.transitions.easing;
using com.branevia.system;

namespace com.branevia.transitions {
	/// <summary>
	/// UTween tweening engine.
	/// </summary>

	public class UTween {

		private static DateTime _time;
		private static float _frame;
		protected static bool _tInitted;
		//
		private object[,] _vars;
		private object[,] _pt;
		private int _totalPt;
		private DateTime _startTime;
		private float _timeElapsed;
		private float _delay;
		private float _duration;
		private float _ratio;
		private double _pausedTime;
		private object _target;
		//
		private bool _paused;
		private bool _runBackwards;
		private bool _initted;
		private bool _active;
		private bool _gc;
		private bool _removed;
		private bool _reversed;
		private Transition _ease;
		private AnimationCurve _curve;
		// UTween Events
		private UTweenEventDelegate onStart;
		private object[] onStartParams;
		private UTweenEventDelegate onUpdate;
		private object[] onUpdateParams;
		private UTweenEventDelegate onComplete;
		private object[] onCompleteParams;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name='target'>
		/// Destinated object
		/// </param>
		/// <param name='duration'>
		/// Duration of Tween
		/// </param>
		/// <param name='vars'>
		/// Array of parameters like { {"property", value} }
		/// </param>
		/// <param name='curve'>
		/// A valid AnimationCurve for Tween
		/// </param>
		public UTween( object target, float duration, object[,] vars, AnimationCurve curve ) : this( target, duration, vars, null, curve ) { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name='target'>
		/// Destinated object
		/// </param>
		/// <param name='duration'>
		/// Duration of Tween
		/// </param>
		/// <param name='vars'>
		/// Array of parameters like { {"property", value} }
		/// </param>
		/// <param name='ease'>
		/// A valid function that overrides easing
		/// </param>
		public UTween( object target, float duration, object[,] vars, Transition ease ) : this( target, duration, vars, ease, null ) { }
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name='target'>
		/// Destinated object
		/// </param>
		/// <param name='duration'>
		/// Duration of Tween
		/// </param>
		/// <param name='vars'>
		/// Array of parameters like { {"property", value} }
		/// </param>
		/// <param name='ease'>
		/// A valid function that overrides easing
		/// </param>
		/// <param name='curve'>
		/// A valid AnimationCurve for Tween. This overrides ease, this param
		/// has priority over ease
		/// </param>
		public UTween( object target, float duration, object[,] vars, Transition ease, AnimationCurve curve ) {
			if( !_tInitted ) {
				Init();
			}
			if( ease != null ) {
				_ease = ease;
			} else {
				_ease = new Transition( EaseOut );
			}
			if( curve != null ) {
				_curve = curve;
				_ease = new Transition( CurveAnimation );
			}

			_target = target;
			_duration = duration;
			_vars = vars;
			tweenList.Add( this );
		}

		/// <summary>
		/// Initialize necessary caculations and steps
		/// </summary>
		void init() {
			_pt = new object[_vars.GetLength( 0 ), 3];
			_totalPt = 0;

			//init tween
			// Find "delay" and "overwrite"
			for( int i = 0; i < _vars.GetLength( 0 ); i++ ) {
				// Keys listed in reservedProp are options, not properties, so they never get a
				// slot in _pt and _totalPt can end below the row count of _vars.
				if( reservedProp.Contains( _vars[i, 0].ToString() ) ) {
					switch( _vars[i, 0].ToString() ) {
					case "overwrite":
						// Ends every other tween on the same target first, so two tweens never
						// write one property at once. With skipRender true, those tweens fire
						// onComplete and stop where they are instead of jumping to their end
						// values.
						foreach( UTween other in tweenList.ToArray() ) {
							if( other != this && other._target == _target ) other.Complete( true );
						}
						break;
					case "runBackwards":
						_runBackwards = true;
						break;
					case "delay":
						// The delay value may come in boxed as a float or as an int. The fallback
						// cast only works for a boxed int, and any other type that fails to parse
						// throws here.
						if( !float.TryParse( _vars[i, 1].ToString(), out _delay ) ) {
							_delay = (int)_vars[i, 1];
						}
						// A negative elapsed time holds the ratio at 0 in RenderTime until the
						// delay has passed. For example, a delay of 0.5 starts the clock at -0.5,
						// so the first 0.5 seconds of frames render the start value.
						_timeElapsed = -_delay;
						_startTime = DateTime.Now.AddSeconds( _delay );
						break;
					}
					continue;
				}
				// Each _pt row holds the property name, the value read from the target now, and
				// the change still needed to reach the requested value. For example, x = 2 with a
				// target of 10 stores {name, 2, 8}.
				_pt[_totalPt, 0] = _vars[i, 0];
				//
				switch( _vars[i, 1].GetType().Name ) {
				case "Vector3":
					_pt[_totalPt, 1] = Reflection.GetValue<Vector3>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = TweenMath.Sub( (Vector3)_vars[i, 1], (Vector3)_pt[_totalPt, 1] );
					break;
				case "Quaternion":
					_pt[_totalPt, 1] = Reflection.GetValue<Quaternion>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = TweenMath.Sub( (Quaternion)_vars[i, 1], (Quaternion)_pt[_totalPt, 1] );
					break;
				case "Vector2":
					_pt[_totalPt, 1] = Reflection.GetValue<Vector2>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = TweenMath.Sub( (Vector2)_vars[i, 1], (Vector2)_pt[_totalPt, 1] );
					break;
				case "Color":
					_pt[_totalPt, 1] = Reflection.GetValue<Color>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = TweenMath.Sub( (Color)_vars[i, 1], (Color)_pt[_totalPt, 1] );
					break;
				case "Rect":
					_pt[_totalPt, 1] = Reflection.GetValue<Rect>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = TweenMath.Sub( (Rect)_vars[i, 1], (Rect)_pt[_totalPt, 1] );
					break;
				case "Vector4":
					_pt[_totalPt, 1] = Reflection.GetValue<Vector4>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = TweenMath.Sub( (Vector4)_vars[i, 1], (Vector4)_pt[_totalPt, 1] );
					break;
				}
				// A change may be negative, so the start is read in a type that holds it and both are
				// kept in that type: Int32 for byte, sbyte, Int16 and UInt16, Int64 for UInt32 and
				// decimal for UInt64.
				switch( Type.GetTypeCode( _vars[i, 1].GetType() ) ) {
				case TypeCode.Byte:
					_pt[_totalPt, 1] = Reflection.GetValue<Int32>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (byte)_vars[i, 1] - (Int32)_pt[_totalPt, 1];
					break;
				case TypeCode.Char:
					throw new Exception( "Type not supported yeat" );
				case TypeCode.Decimal:
					_pt[_totalPt, 1] = Reflection.GetValue<decimal>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (decimal)_vars[i, 1] - (decimal)_pt[_totalPt, 1];
					break;
				case TypeCode.Double:
					_pt[_totalPt, 1] = Reflection.GetValue<double>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (double)_vars[i, 1] - (double)_pt[_totalPt, 1];
					break;
				case TypeCode.Int16:
					_pt[_totalPt, 1] = Reflection.GetValue<Int32>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (Int16)_vars[i, 1] - (Int32)_pt[_totalPt, 1];
					break;
				case TypeCode.Int32:
					_pt[_totalPt, 1] = Reflection.GetValue<Int32>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (Int32)_vars[i, 1] - (Int32)_pt[_totalPt, 1];
					break;
				case TypeCode.Int64:
					_pt[_totalPt, 1] = Reflection.GetValue<Int64>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (Int64)_vars[i, 1] - (Int64)_pt[_totalPt, 1];
					break;
				case TypeCode.SByte:
					_pt[_totalPt, 1] = Reflection.GetValue<Int32>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (SByte)_vars[i, 1] - (Int32)_pt[_totalPt, 1];
					break;
				case TypeCode.Single:
					_pt[_totalPt, 1] = Reflection.GetValue<Single>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (Single)_vars[i, 1] - (Single)_pt[_totalPt, 1];
					break;
				case TypeCode.UInt16:
					_pt[_totalPt, 1] = Reflection.GetValue<Int32>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (UInt16)_vars[i, 1] - (Int32)_pt[_totalPt, 1];
					break;
				case TypeCode.UInt32:
					_pt[_totalPt, 1] = Reflection.GetValue<Int64>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (UInt32)_vars[i, 1] - (Int64)_pt[_totalPt, 1];
					break;
				case TypeCode.UInt64:
					_pt[_totalPt, 1] = Reflection.GetValue<decimal>( _target, _pt[_totalPt, 0].ToString() );
					_pt[_totalPt, 2] = (UInt64)_vars[i, 1] - (decimal)_pt[_totalPt, 1];
					break;
				}
				_totalPt++;
			}
			//
			if( _runBackwards ) {
				for( int i = 0; i < _totalPt; i++ ) {
					switch( _pt[i, 1].GetType().Name ) {
					case "Vector3":
						_pt[i, 1] = (Vector3)_pt[i, 1] + (Vector3)_pt[i, 2];
						_pt[i, 2] = (Vector3)_pt[i, 2] * -1;
						break;
					case "Quaternion":
						Quaternion _q1 = (Quaternion)_pt[i, 1];
						Quaternion _q2 = (Quaternion)_pt[i, 2];
						//
						Quaternion _q = new Quaternion( _q1.x + _q2.x, _q1.y + _q2.y, _q1.z + _q2.z, _q1.w + _q2.w );
						//
						_pt[i, 1] = _q;
						_pt[i, 2] = new Quaternion( _q2.x * -1, _q2.y * -1, _q2.z * -1, _q2.w * -1 );
						break;
					case "Vector2":
						_pt[i, 1] = (Vector2)_pt[i, 1] + (Vector2)_pt[i, 2];
						_pt[i, 2] = (Vector2)_pt[i, 2] * -1;
						break;
					case "Color":
						_pt[i, 1] = (Color)_pt[i, 1] + (Color)_pt[i, 2];
						_pt[i, 2] = (Color)_pt[i, 2] * -1;
						break;
					case "Rect":
						Rect _r = (Rect)_pt[i, 1];
						Rect _r2 = (Rect)_pt[i, 2];
						//
						Rect _rect = new Rect( _r.xMin + _r2.xMin, _r.yMin + _r2.yMin, _r.width + _r2.width, _r.height + _r2.height );
						//
						_pt[i, 1] = _rect;
						_pt[i, 2] = new Rect( _r2.xMin * -1, _r2.yMin * -1, _r2.width * -1, _r2.height * -1 );
						break;
					case "Vector4":
						_pt[i, 1] = (Vector4)_pt[i, 1] + (Vector4)_pt[i, 2];
						_pt[i, 2] = (Vector4)_pt[i, 2] * -1;
						break;
					}
					//
					switch( Type.GetTypeCode( _pt[i, 1].GetType() ) ) {
					case TypeCode.Byte:
						_pt[i, 1] = (byte)_pt[i, 1] + (byte)_pt[i, 2];
						_pt[i, 2] = (byte)_pt[i, 2] * -1;
						break;
					case TypeCode.Char:
						throw new Exception( "Type not supported yeat" );
					case TypeCode.Decimal:
						_pt[i, 1] = (decimal)_pt[i, 1] + (decimal)_pt[i, 2]; ;
						_pt[i, 2] = (decimal)_pt[i, 2] * -1;
						break;
					case TypeCode.Double:
						_pt[i, 1] = (double)_pt[i, 1] + (double)_pt[i, 2]; ;
						_pt[i, 2] = (double)_pt[i, 2] * -1;
						break;
					case TypeCode.Int16:
						_pt[i, 1] = (Int16)_pt[i, 1] + (Int16)_pt[i, 2];
						_pt[i, 2] = (Int16)_pt[i, 2] * -1;
						break;
					case TypeCode.Int32:
						_pt[i, 1] = (Int32)_pt[i, 1] + (Int32)_pt[i, 2];
						_pt[i, 2] = (Int32)_pt[i, 2] * -1;
						break;
					case TypeCode.Int64:
						_pt[i, 1] = (Int64)_pt[i, 1] + (Int64)_pt[i, 2];
						_pt[i, 2] = (Int64)_pt[i, 2] * -1;
						break;
					case TypeCode.SByte:
						_pt[i, 1] = (SByte)_pt[i, 1] + (SByte)_pt[i, 2];
						_pt[i, 2] = (SByte)_pt[i, 2] * -1;
						break;
					case TypeCode.Single:
						_pt[i, 1] = (Single)_pt[i, 1] + (Single)_pt[i, 2]; ;
						_pt[i, 2] = (Single)_pt[i, 2] * -1;
						break;
					case TypeCode.UInt16:
						_pt[i, 1] = (UInt16)_pt[i, 1] + (UInt16)_pt[i, 2]; ;
						_pt[i, 2] = (Int32)_pt[i, 2] * -1;
						break;
					case TypeCode.UInt32:
						_pt[i, 1] = (UInt32)_pt[i, 1] + (UInt32)_pt[i, 2]; ;
						_pt[i, 2] = (Int32)_pt[i, 2] * -1;
						break;
					case TypeCode.UInt64:
						_pt[i, 1] = (UInt64)_pt[i, 1] + (UInt64)_pt[i, 2]; ;
						_pt[i, 2] = (Int32)_pt[i, 2] * -1;
						break;
					}
				}
			}
			//
			if( _startTime < System.DateTime.Now ) {
				_startTime = System.DateTime.Now;
			}
			// onStart runs once, on the first init, which is before the first frame is rendered.
			if( onStart != null ) {
				onStart( new UTweenEvent( _target, UTweenEventType.START, onStartParams ) );
			}
			//
			_active = true;
			//
			_initted = true;
		}

		/// <summary>
		/// Render time to Tween target
		/// </summary>
		/// <param name='time'>
		/// Time in second
		/// </param>
		void RenderTime( float time ) {
			// The first render initialises the tween, so reading start values is put off until the
			// tween first runs, not done when it is built.
			if( !_initted ) {
				init();
			}
			if( !_active ) {
				return;
			}
			if( _gc ) {
				return;
			}
			// The time is clamped to the duration so the last frame lands exactly on the end value
			// and the time == _duration check below can fire.
			if( time >= _duration ) {
				time = _duration;
				_ratio = 1;
			} else if( time <= 0 ) {
				_ratio = 0;
			} else {
				// The easing function is always called with begin 0, change 1 and the full
				// duration, so it returns a progress ratio and not a property value.
				_ratio = _ease( time, 0, 1, _duration );
			}
			if( _target != null ) {
				for( int i = 0; i < _totalPt; i++ ) {
					object t;
					// When reversed, the same start and change are used with the ratio mirrored,
					// so the property runs from the end value back to the start value.
					if( !_reversed ) {
						t = TweenMath.Lerp( _pt[i, 1], _pt[i, 2], _ratio );
					} else {
						t = TweenMath.Lerp( _pt[i, 1], _pt[i, 2], 1 - _ratio );
					}
					Reflection.SetValue( _target, _pt[i, 0].ToString(), t );
				}
			}
			// Complete(true) fires onComplete and kills the tween. onUpdate still runs after it on
			// this final frame.
			if( time == _duration ) {
				Complete( true );
			}
			if( onUpdate != null ) {
				onUpdate( new UTweenEvent( _target, UTweenEventType.UPDATE, onUpdateParams ) );
			}
		}
		//--

		/// <summary>
		/// Pause Tween
		/// </summary>
		public void Pause() {
			if( !_paused ) {
				_paused = true;
				// The seconds since the start are stored so Resume can set the start time back by
				// that amount. For example, pausing 3 seconds in and resuming later resumes at 3
				// seconds.
				TimeSpan t = DateTime.Now - _startTime;
				_pausedTime = t.TotalSeconds;
			}
		}

		/// <summary>
		/// Resume Tween, has ho effect if Tween is not paused
		/// </summary>
		public void Resume() {
			if( _paused ) {
				_paused = false;
				_startTime = DateTime.Now.AddSeconds( -_pausedTime );
			}
		}

		/// <summary>
		/// Initialize Tween and run
		/// </summary>
		public void Play() {
			// A tween that was taken out of tweenList is added back, because otherwise UpdateAll
			// would never reach it again.
			if( _removed ) {
				_removed = false;
				tweenList.Add( this );
			}
			_startTime = System.DateTime.Now;
			_timeElapsed = 0f;
			Active();
			_reversed = false;
		}

		/// <summary>
		/// Reselect this Tween on UTween main 
		/// </summary>
		public void Active() {
			_gc = false;
			//
			_active = true;
		}

		/// <summary>
		/// Force tween complete
		/// </summary>
		/// <param name='skipRender'>
		/// Skip RenderTime what going to skip destination
		/// </param>
		public void Complete( bool skipRender ) {
			// With skipRender false, the tween renders its final frame, and that render calls
			// Complete(true) itself. The early return stops onComplete from firing twice.
			if( !skipRender ) {
				_timeElapsed = _duration;
				RenderTime( _duration );
				return;
			}
			if( onComplete != null ) {
				onComplete( new UTweenEvent( _target, UTweenEventType.COMPLETE, onCompleteParams ) );
			}
			Kill();
		}

		/// <summary>
		/// Go to a specific time in the Tween
		/// </summary>
		/// <param name='seconds'>
		/// Time in seconds to go
		/// </param>
		public void CurrentTime( float seconds ) {
			// Both clocks are set, so the jump applies whether UpdateAll is in delta-time mode or
			// wall-clock mode.
			_startTime = System.DateTime.Now.AddSeconds( -seconds );
			_timeElapsed = seconds;
		}

		/// <summary>
		/// Selecte this Tween to play backwards
		/// </summary>
		public void Reverse() {
			if( _removed ) {
				_removed = false;
				tweenList.Add( this );
			}
			_timeElapsed = 0f;
			_startTime = System.DateTime.Now;
			Active();
			_reversed = true;
		}

		/// <summary>
		/// Kill this Tween
		/// </summary>
		public void Kill() {
			// Killing only flags the tween. UpdateAll removes it from tweenList later, on a frame
			// count that is a multiple of 60.
			_gc = true;
			_active = false;
		}

		/// <summary>
		/// Add a listener for UTween events
		/// </summary>
		/// <returns>The listener.</returns>
		/// <param name="type">Event type.</param>
		/// <param name="callBack">Event delegate.</param>
		/// <param name="p_params">Event triggering parameters.</param>
		public UTween AddListener( UTweenEventType type, UTweenEventDelegate callBack, params object[] p_params ) {
			switch( type ) {
			case UTweenEventType.COMPLETE:
				onComplete = callBack;
				onCompleteParams = p_params;
				break;
			case UTweenEventType.START:
				onStart = callBack;
				onStartParams = p_params;
				break;
			case UTweenEventType.UPDATE:
				onUpdate = callBack;
				onUpdateParams = p_params;
				break;
			}
			//
			return this;
		}

		/// <summary>
		/// Removes a listener for UTween events
		/// </summary>
		/// <returns>The listener.</returns>
		/// <param name="type">Event type.</param>
		public UTween RemoveListener( UTweenEventType type ) {
			switch( type ) {
			case UTweenEventType.COMPLETE:
				onComplete = null;
				onCompleteParams = null;
				break;
			case UTweenEventType.START:
				onStart = null;
				onStartParams = null;
				break;
			case UTweenEventType.UPDATE:
				onUpdate = null;
				onUpdateParams = null;
				break;
			}
			//
			return this;
		}

		/// <summary>
		/// Eases the out.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Begin.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		static float EaseOut( float t, float b, float c, float d ) {
			// This is quadratic ease-out, which returns c*t*(2 - t) + b with t as a fraction of d.
			// The begin and change terms are dropped here, which is correct only because
			// RenderTime always passes b = 0 and c = 1. For example, t = 0.5 gives 0.75.
			return -1 * ( t /= d ) * ( t - 2 );
		}

		/// <summary>
		/// Returns a curved value that goes fom 0 to 1
		/// </summary>
		/// <returns>The animation.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Begin.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public float CurveAnimation( float t, float b, float c, float d ) {
			// The raw time in seconds is passed straight to the curve, so the curve's time axis
			// has to span from 0 to the tween duration.
			return _curve.Evaluate( t );
		}

		/// <summary>
		/// Initializses static settings
		/// </summary>
		public static void Init() {
			_time = System.DateTime.Now;
			_frame = 0;
			_tInitted = true;
			// The reserved names are appended with no duplicate check, so each call to Init adds
			// them again. Init also clears tweenList, which drops every tween already registered.
			reservedProp.Add( "delay" );
			reservedProp.Add( "overwrite" );
			reservedProp.Add( "runBackwards" );
			tweenList.Clear();
		}

		/// <summary>
		/// Pauses all Tween listed
		/// </summary>
		/// <param name='listTween'>
		/// Array of Tweens
		/// </param>
		public static void PauseAll( UTween[] listTween ) {
			for( int i = 0; i < listTween.Length; i++ ) {
				listTween[i].Pause();
			}
		}

		/// <summary>
		/// Reverses all Tween listed
		/// </summary>
		/// <param name='listTween'>
		/// Array of Tweens
		/// </param>
		public static void ReverseAll( UTween[] listTween ) {
			for( int i = 0; i < listTween.Length; i++ ) {
				listTween[i].Reverse();
			}
		}

		/// <summary>
		/// Plays all Tween listed
		/// </summary>
		/// <param name='listTween'>
		/// Array of Tweens
		/// </param>
		public static void PlayAll( UTween[] listTween ) {
			for( int i = 0; i < listTween.Length; i++ ) {
				listTween[i].Play();
			}
		}

		/// <summary>
		/// Resumes all Tween listed, has no effect on not paused Tweens
		/// </summary>
		/// <param name='listTween'>
		/// Array of Tweens
		/// </param>
		public static void ResumeAll( UTween[] listTween ) {
			for( int i = 0; i < listTween.Length; i++ ) {
				listTween[i].Resume();
			}
		}

		public static UTween[] AllTo( object[] targets, float duration, object[,] vars, Transition ease ) {
			UTween[] res = new UTween[targets.Length];
			for( int i = 0; i < targets.Length; i++ ) {
				res[i] = To( targets[i], duration, vars, ease );
			}
			return res;
		}

		public static UTween To<T>( object target, float duration, string property, T value , Transition ease ) {
			object[,] o = { { property, value } };
			//
			return To( target, duration, o, ease );
		}

		public static UTween To<T>( object target, float duration, string property, T value, float delay, Transition ease ) {
			object[,] o = { { property, value }, { "delay", delay } };
			//
			return To( target, duration, o, ease );
		}

		public static UTween To( object target, float duration, object[,] vars, Transition ease ) {
			return new UTween( target, duration, vars, ease );
		}

		public static UTween To<T>( object target, float duration, string property, T value, AnimationCurve curve ) {
			object[,] o = { { property, value } };
			//
			UTween tween = new UTween( target, duration, o, curve );
			return tween;
		}

		public static UTween[] AllFrom( object[] targets, float duration, object[,] vars, Transition ease ) {
			UTween[] res = new UTween[targets.Length];
			for( int i = 0; i < targets.Length; i++ ) {
				res[i] = From( targets[i], duration, vars, ease );
			}
			return res;
		}

		public static UTween From<T>( object target, float duration, string property, T value, Transition ease ) {
			object[,] o = { { property, value } };
			//
			return From( target, duration, o, ease );
		}

		public static UTween From( object target, float duration, object[,] vars, Transition ease ) {
			// The copy grows by one extra row, and that row holds the runBackwards flag.
			object[,] backVars = new object[vars.GetLength( 0 ) + 1, 2];
			// Array.Copy works on the flat row-major layout. Because both arrays have 2 columns,
			// the first vars.Length elements fill the same rows, and the last row is left free for
			// the flag.
			Array.Copy( vars, backVars, vars.Length );
			//
			backVars[vars.GetLength( 0 ), 0] = "runBackwards";
			backVars[vars.GetLength( 0 ), 1] = true;
			UTween tween = new UTween( target, duration, backVars, ease );
			return tween;
		}

		public static UTween From<T>( object target, float duration, string property, T value, AnimationCurve curve ) {
			object[,] o = { { property, value } };
			object[,] backVars = new object[o.GetLength( 0 ) + 1, 2];
			Array.Copy( o, backVars, o.Length );
			backVars[o.GetLength( 0 ), 0] = "runBackwards";
			backVars[o.GetLength( 0 ), 1] = true;
			//
			UTween tween = new UTween( target, duration, backVars, curve );
			return tween;
		}

		public static UTween[] AllFromTo( object[] targets, float duration, object[,] vars_from, object[,] vars_to, Transition ease ) {
			UTween[] res = new UTween[targets.Length];
			for( int i = 0; i < targets.Length; i++ ) {
				res[i] = FromTo( targets[i], duration, vars_from, vars_to, ease );
			}
			return res;
		}

		public static UTween FromTo<T>( object target, float duration, string property, T value_from, T value_to, Transition ease ) {
			object[,] varsFrom = { { property, value_from } };
			object[,] varsTo = { { property, value_to } };
			return FromTo( target, duration, varsFrom, varsTo, ease );
		}

		public static UTween FromTo( object target, float duration, object[,] vars_from, object[,] vars_to, Transition ease ) {
			if( !_tInitted ) {
				Init();
			}
			// The "from" values are written to the target right away, so that when the To tween
			// starts it reads them as its start values.
			for( int i = 0; i < vars_from.GetLength( 0 ); i++ ) {
				if( !reservedProp.Contains( vars_from[i, 0].ToString() ) ) {
					Reflection.SetValue( target, vars_from[i, 0].ToString(), vars_from[i, 1] );
				}
			}
			return To( target, duration, vars_to, ease );
		}

		public static bool isDeltaTimeBased = true;
		private static List<UTween> tweenList = new List<UTween>();
		private static List<UTween> remove = new List<UTween>();
		private static List<string> reservedProp = new List<string>();

		/// <summary>
		/// This procedure must be call in a MonoBehavior Update
		/// </summary>
		public static void UpdateAll() {
			_frame += 1;
			_time = System.DateTime.Now;
			float deltaTime = Time.deltaTime;
			// The loop walks a copy, so tweens that callbacks add during this frame wait until the
			// next frame, and those they take out of the list are still met, killed, and skipped.
			List<UTween> _tweenList = new List<UTween>( tweenList );
			float tweenLen = _tweenList.Count;
			if( _tweenList.Count >= 1 ) {
				for( int i = 0; i < tweenLen; i++ ) {
					UTween tween = _tweenList[i];
					if( tween._paused ) {
						continue;
					}
					if( !tween._initted ) {
						tween.init();
					}
					if( !tween._active ) {
						continue;
					}
					if( tween._gc ) {
						continue;
					}
					//
					if( isDeltaTimeBased ) {
						tween._timeElapsed += deltaTime;
						tween.RenderTime( tween._timeElapsed );
					} else {
						TimeSpan ts = _time - tween._startTime;
						tween.RenderTime( (float)ts.TotalSeconds );
					}
				}
				// Dead tweens are cleared from the list once every 60 frames, which spreads the
				// cost of List.Remove over many frames.
				if( _frame % 60 == 0 ) {
					for( int i = 0; i < tweenLen; i++ ) {
						UTween tween = _tweenList[i];
						if( !tween._active && tween._gc ) {
							remove.Add( tween );
						}
					}
					//
					for( int i = 0; i < remove.Count; i++ ) {
						// _removed tells Play and Reverse to add the tween back into tweenList.
						remove[i]._removed = true;
						tweenList.Remove( remove[i] );
					}
					remove.Clear();
				}
			}
		}

		/// <summary>
		/// Kill all tweens running at this time
		/// </summary>
		public static void KillAll( bool skipRender ) {
			for( int i = 0; i < tweenList.Count; i++ ) {
				tweenList[i].Complete( skipRender );
				// Each tween is completed before the list is cleared. With skipRender false, it
				// first renders its end values.
				tweenList[i]._removed = true;
			}
			tweenList.Clear();
		}


		/// <summary>
		/// Kills all Tween Object target
		/// </summary>
		/// <param name='target'>
		/// Object target to stop
		/// </param>
		/// <param name='skipRender'>
		/// Skip Render before Kill, if Tween starts running this make change from start END
		/// </param>
		public static void KillTweensOf( object target, bool skipRender ) {
			for( int i = 0; i < tweenList.Count; i++ ) {
				if( tweenList[i]._target == target ) {
					tweenList[i].Complete( skipRender );
					tweenList[i]._removed = true;
					tweenList.Remove( tweenList[i] );
					// The index steps back one after a removal so the element that moved into this
					// slot is not skipped.
					i--;
				}
			}
		}
	}
}
