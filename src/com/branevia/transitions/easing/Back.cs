using UnityEngine;

namespace com.branevia.transitions.easing {
	/// <summary>
	/// Back.
	/// </summary>
	public class Back {

		public Back() {
		}

		/// <summary>
		/// Easee the in.
		/// </summary>
		/// <returns>The in.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Beginning.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public float easeIn_( float t, float b, float c, float d ) {
			return easeIn( t, b, c, d );
		}

		/// <summary>
		/// Easee the out.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Beginning.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public float easeOut_( float t, float b, float c, float d ) {
			return easeOut( t, b, c, d );
		}

		/// <summary>
		/// Easee the in out.
		/// </summary>
		/// <returns>The in out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Beginning.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public float easeInOut_( float t, float b, float c, float d ) {
			return easeInOut( t, b, c, d );
		}

		/// <summary>
		/// Easee the in.
		/// </summary>
		/// <returns>The in.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Beginning.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public static float easeIn( float t, float b, float c, float d ) {
			// With s = 1.70158, the curve dips below b before rising toward b + c.
			float s = 1.70158f;
			return c * ( t /= d ) * t * ( ( s + 1 ) * t - s ) + b;
		}

		/// <summary>
		/// Easee the out.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Beginning.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public static float easeOut( float t, float b, float c, float d ) {
			float s = 1.70158f;
			// The time is shifted so it runs from -1 to 0. The result goes past b + c before
			// settling on it at t = d.
			return c * ( ( t = t / d - 1 ) * t * ( ( s + 1 ) * t + s ) + 1 ) + b;
		}

		/// <summary>
		/// Easee the in out.
		/// </summary>
		/// <returns>The in out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Beginning.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public static float easeInOut( float t, float b, float c, float d ) {
			float s = 1.70158f;
			// The time is scaled to run from 0 to 2, giving two halves. s is multiplied by 1.525
			// in each half, for a shorter overshoot at each end.
			if( ( t = t / ( d * 0.5f ) ) < 1 ) {
				return c * 0.5f * ( t * t * ( ( ( s *= ( 1.525f ) ) + 1 ) * t - s ) ) + b;
			}
			return c / 2 * ( ( t -= 2 ) * t * ( ( ( s *= ( 1.525f ) ) + 1 ) * t + s ) + 2 ) + b;
		}
	}
}
