using UnityEngine;

namespace com.branevia.transitions.easing {
	internal class Bounce {

		public Bounce() {
		}

		/// <summary>
		/// Easee the out implementation.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Begin.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public float easeOut_( float t, float b, float c, float d ) {
			return easeOut( t, b, c, d );
		}

		/// <summary>
		/// Easee the in implementation.
		/// </summary>
		/// <returns>The in.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Begin.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public float easeIn_( float t, float b, float c, float d ) {
			return easeIn( t, b, c, d );
		}

		/// <summary>
		/// Easee the in out implementation.
		/// </summary>
		/// <returns>The in out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Begin.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public float easeInOut_( float t, float b, float c, float d ) {
			return easeInOut( t, b, c, d );
		}

		/// <summary>
		/// Easee the out.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Begin.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public static float easeOut( float t, float b, float c, float d ) {
			// The four pieces are parabolas, with breaks at 1, 2 and 2.5 divided by 2.75. Each
			// piece reaches a higher peak (0.75, 0.9375, 0.984375) until the last one ends on 1.
			if( ( t /= d ) < ( 1 / 2.75 ) ) {
				return c * ( 7.5625f * t * t ) + b;
			} else if( t < ( 2 / 2.75 ) ) {
				return c * ( 7.5625f * ( t -= ( 1.5f / 2.75f ) ) * t + .75f ) + b;
			} else if( t < ( 2.5 / 2.75 ) ) {
				return c * ( 7.5625f * ( t -= ( 2.25f / 2.75f ) ) * t + .9375f ) + b;
			}
			return c * ( 7.5625f * ( t -= ( 2.625f / 2.75f ) ) * t + .984375f ) + b;
		}

		/// <summary>
		/// Easee the in.
		/// </summary>
		/// <returns>The in.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Begin.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public static float easeIn( float t, float b, float c, float d ) {
			// Ease-in is ease-out mirrored in time and value: it plays the bounce backwards in
			// time and flips it in value.
			return c - easeOut( d - t, 0, c, d ) + b;
		}

		/// <summary>
		/// Easee the in out.
		/// </summary>
		/// <returns>The in out.</returns>
		/// <param name="t">The Time.</param>
		/// <param name="b">The Begin.</param>
		/// <param name="c">The Change.</param>
		/// <param name="d">The Duration.</param>
		public static float easeInOut( float t, float b, float c, float d ) {
			// Each half runs the full-length ease over half the time and scales it to half the
			// change. The second half is offset by c/2 so the two halves join at the midpoint.
			if( t < d * 0.5f ) {
				return easeIn( t * 2, 0, c, d ) * 0.5f + b;
			}
			return easeOut( t * 2 - d, 0, c, d ) * 0.5f + c * 0.5f + b;
		}
	}
}
