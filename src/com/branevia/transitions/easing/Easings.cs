/*
 * Easing curves that map elapsed time t over a duration d to a value that starts at b and changes
 * by c. Most curves reach b+c at t=d. Each class offers static easeIn, easeOut and easeInOut,
 * except Linear, which has only ease, plus instance methods with a trailing underscore that pass
 * their arguments straight to the static of the same name. Every easeInOut runs the in-curve with
 * half the change over the first half of d and the out-curve over the second half, meeting at b +
 * c/2. Most formulas reassign t inline to a normalised time before the rest of the expression
 * reads it.
 */
namespace com.branevia.transitions.easing
{
	using System;

	// GENERAL EQUATIONS -----------------------------

	internal class Circ
	{
		public Circ() {}

		public float easeOut_(float t, float b, float c, float d) {
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d) {
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d) {
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d) {
			// t becomes t/d, and the result is b - c(sqrt(1 - t²) - 1): t=0 gives b and t=d gives
			// b+c. For |t| greater than d the root's argument is negative and Math.Sqrt returns
			// NaN.
			return -c * (float)(Math.Sqrt( 1 - (t /= d) * t ) - 1) + b;
		}

		public static float easeOut(float t, float b, float c, float d) {
			// t becomes t/d - 1, running from -1 to 0, so the root climbs from 0 to 1 and changes
			// fastest at the start.
			return c * (float)Math.Sqrt( 1 - (t = t / d - 1) * t ) + b;
		}

		public static float easeInOut(float t, float b, float c, float d) {
			// t is rescaled to 0..2 over the duration. With d=2 and t=1 the second branch runs:
			// t-2 is -1, the root is 0, and the result is b + c/2.
			if( (t /= d * 0.5f) < 1 )
				return -c * 0.5f * (float)(Math.Sqrt( 1 - t * t ) - 1) + b;

			return c * 0.5f * ((float)Math.Sqrt( 1 - (t -= 2) * t ) + 1) + b;
		}
	}

	internal class Cubic
	{
		public Cubic() {}
		
		public float easeOut_(float t, float b, float c, float d) {
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d) {
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d) {
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d) {
			// Cube of the fraction, so t = d/2 gives b + c/8.
			return c * (t /= d) * t * t + b;
		}

		public static float easeOut(float t, float b, float c, float d) {
			// t/d - 1 runs from -1 to 0, and its cube plus one rises from 0 to 1, so t = d/2 gives
			// b + 0.875c.
			return c * ((t = t / d - 1) * t * t + 1) + b;
		}

		public static float easeInOut(float t, float b, float c, float d) {
			if( (t /= d * 0.5f) < 1f )
				return c * 0.5f * t * t * t + b;

			return c * 0.5f * ((t -= 2) * t * t + 2) + b;
		}
	}

	internal class Elastic
	{
		/// <summary>
		/// 2π as a float; it turns a time offset into an angle of one full cycle per p time units.
		/// </summary>
		private const float _2PI = 6.2831855f;

		public Elastic() {}
		
		public float easeOut_(float t, float b, float c, float d) {
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d) {
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d) {
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d) {
			// a and p start at zero, so the first branch runs with a = c, p = 0.3d and s = p/4.
			// That offset makes the sine equal -1 at the end time, so the formula itself also
			// lands on b+c.
			var a = 0f;
			float p = 0f;
			float s;

			// The exact endpoints return b and b+c without evaluating the oscillation.
			if( t == 0 )
				return b;
			
			if( (t = t / d) == 1 )
				return b + c;

			if( p == 0f )
				p = d * 0.3f;

			if( a == 0f || (c > 0 && a < c) || (c < 0 && a < -c) ) {
				a = c;
				s = p / 4;
			} else {
				s = p / _2PI * (float)Math.Asin( c / a );
			}

			// t-1 runs from -1 to 0, so 2^(10t) grows from about 0.001 to 1 while the sine repeats
			// every p time units, giving a growing swing around b that ends at b+c.
			return (float)(-(a * Math.Pow( 2, 10 * (t -= 1) ) * Math.Sin( (t * d - s) * (_2PI) / p ))) + b;
		}

		public static float easeOut(float t, float b, float c, float d) {
			var a = 0f;
			float p = 0f;
			float s;

			if( t == 0 )
				return b;
			
			if( (t = t / d) == 1 )
				return b + c;

			if( p == 0f )
				p = d * 0.3f;

			if( a == 0f || (c > 0 && a < c) || (c < 0 && a < -c) ) {
				a = c;
				s = p / 4;
			} else {
				s = p / (_2PI) * (float)Math.Asin( c / a );
			}

			// 2^(-10t) decays from 1 to about 0.001, shrinking the swing around b+c. Just after
			// t=0 the sine is near -1, so the value starts near b.
			return (float)(a * Math.Pow( 2, -10 * t ) * Math.Sin( (t * d - s) * (_2PI) / p ) + c + b);
		}

		public static float easeInOut(float t, float b, float c, float d) {
			var a = 0f;
			float p = 0f;
			float s;

			if( t == 0 )
				return b;

			// t is rescaled to 0..2, so t == 2 marks the end. The period is 0.45d here, one and a
			// half times the one-sided period.
			if( (t /= d * 0.5f) == 2 )
				return b + c;

			if( p == 0f )
				p = d * (0.3f * 1.5f);
			if( a == 0f || (c > 0 && a < c) || (c < 0 && a < -c) ) {
				a = c;
				s = p / 4;
			} else {
				s = p / (_2PI) * (float)Math.Asin( c / a );
			}

			// In the first half, t-1 runs from -1 to 0 and gives a growing half-size swing around
			// b. In the second half, t-1 runs from 0 to 1 and gives a decaying swing around b+c;
			// the two meet at b + c/2 when t is 1.
			if( t < 1 )
				return -0.5f * (a * (float)Math.Pow( 2, 10 * (t -= 1) ) * (float)Math.Sin( (t * d - s) * (_2PI) / p )) + b;

			return (float)(a * (float)Math.Pow( 2, -10 * (t -= 1) ) * (float)Math.Sin( (t * d - s) * (_2PI) / p ) * 0.5 + c + b);
		}
	}

	internal class Expo
	{
		public Expo() {}
		
		public float easeOut_(float t, float b, float c, float d)
		{
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d)
		{
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d)
		{
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d)
		{
			// Just after t=0, c·2^(10(t/d-1)) is about 0.000977c, and subtracting 0.001c keeps the
			// value near b. At t=d the result is b + 0.999c.
			return (t == 0) ? b : c * (float)Math.Pow( 2, 10 * (t / d - 1) ) + b - c * 0.001f;
		}

		public static float easeOut(float t, float b, float c, float d)
		{
			// 1 - 2^(-10t/d) is 0 at t=0. At t=d the formula alone would give about b + 0.999c, so
			// that case returns exactly b+c.
			return (t == d) ? b + c : c * ((float)(-Math.Pow( 2, -10 * t / d )) + 1) + b;
		}

		public static float easeInOut(float t, float b, float c, float d)
		{
			if( t == 0 )
				return b;

			if( t == d )
				return b + c;

			if( (t /= d * 0.5f) < 1 )
				return c * 0.5f * (float)Math.Pow( 2, 10 * (t - 1) ) + b;

			return c * 0.5f * ((float)(-Math.Pow( 2, -10 * (t -= 1) )) + 2) + b;
		}
	}

	internal class Linear
	{
		public Linear() {}
		
		public float ease_(float t, float b, float c, float d)
		{
			return ease( t, b, c, d );
		}

		public static float ease(float t, float b, float c, float d)
		{
			// Constant rate: t = d/4 gives b + c/4.
			return c * t / d + b;
		}
	}

	internal class Quad
	{
		public Quad() {}
		
		public float easeOut_(float t, float b, float c, float d)
		{
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d)
		{
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d)
		{
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d)
		{
			// Square of the fraction, so t = d/2 gives b + c/4.
			return c * (t /= d) * t + b;
		}

		public static float easeOut(float t, float b, float c, float d)
		{
			// -t(t-2) is 0 at t=0 and 1 at t=d; t = d/2 gives b + 0.75c.
			return -c * (t /= d) * (t - 2) + b;
		}

		public static float easeInOut(float t, float b, float c, float d)
		{
			if( (t /= d * 0.5f) < 1 )
				return c * 0.5f * t * t + b;

			// --t shifts the second half to 0..1, where -(t(t-2) - 1)/2 runs from 1/2 to 1.
			return -c * 0.5f * ((--t) * (t - 2) - 1) + b;
		}
	}

	internal class Quart
	{
		public const int power = 3;
		
		public Quart() {}
		
		public float easeOut_(float t, float b, float c, float d)
		{
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d)
		{
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d)
		{
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d)
		{
			// Fourth power of the fraction, so t = d/2 gives b + c/16.
			return c * (t /= d) * t * t * t + b;
		}

		public static float easeOut(float t, float b, float c, float d)
		{
			// 1 - (t/d - 1)⁴ rises from 0 to 1; t = d/2 gives b + 0.9375c.
			return -c * ((t = t / d - 1) * t * t * t - 1) + b;
		}

		public static float easeInOut(float t, float b, float c, float d)
		{
			if( (t /= d * 0.5f) < 1 )
				return c * 0.5f * t * t * t * t + b;

			// t-2 runs from -1 to 0, so 2 - t⁴ runs from 1 to 2 and the result from c/2 to c above
			// b.
			return -c * 0.5f * ((t -= 2) * t * t * t - 2) + b;
		}
	}

	internal class Quint
	{
		public const int power = 4;
		
		public Quint() {}
		
		public float easeOut_(float t, float b, float c, float d)
		{
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d)
		{
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d)
		{
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d)
		{
			// Fifth power of the fraction, so t = d/2 gives b + c/32.
			return c * (t /= d) * t * t * t * t + b;
		}

		public static float easeOut(float t, float b, float c, float d)
		{
			// The odd power keeps the sign of t/d - 1, so t⁵ + 1 rises from 0 to 1; t = d/2 gives
			// b + 0.96875c.
			return c * ((t = t / d - 1) * t * t * t * t + 1) + b;
		}

		public static float easeInOut(float t, float b, float c, float d)
		{
			if( (t /= d * 0.5f) < 1 )
				return c * 0.5f * t * t * t * t * t + b;

			return c * 0.5f * ((t -= 2) * t * t * t * t + 2) + b;
		}
	}

	internal class Sine
	{
		/// <summary>
		/// π/2 as a float; t/d times this spans a quarter cycle.
		/// </summary>
		private const float _HALF_PI = 1.5707964f;
		
		public Sine() {}
		
		public float easeOut_(float t, float b, float c, float d)
		{
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d)
		{
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d)
		{
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d)
		{
			// 1 - cos over a quarter cycle: t = d/2 gives about b + 0.293c.
			return -c * (float)Math.Cos( t / d * _HALF_PI ) + c + b;
		}

		public static float easeOut(float t, float b, float c, float d)
		{
			// t = d/2 gives sin(π/4), about b + 0.707c.
			return c * (float)Math.Sin( t / d * _HALF_PI ) + b;
		}

		public static float easeInOut(float t, float b, float c, float d)
		{
			// (1 - cos(πt/d))/2 runs from 0 to 1 over a half cycle with no branch.
			return -c * 0.5f * (float)(Math.Cos( Math.PI * t / d ) - 1) + b;
		}
	}

	/// <summary>
	/// Computes the same fifth-power curves as Quint, term for term.
	/// </summary>
	internal class Strong
	{
		public const int power = 4;
		
		public Strong() {}
		
		public float easeOut_(float t, float b, float c, float d)
		{
			return easeOut( t, b, c, d );
		}

		public float easeIn_(float t, float b, float c, float d)
		{
			return easeIn( t, b, c, d );
		}

		public float easeInOut_(float t, float b, float c, float d)
		{
			return easeInOut( t, b, c, d );
		}

		public static float easeIn(float t, float b, float c, float d)
		{
			return c * (t = t / d) * t * t * t * t + b;
		}

		public static float easeOut(float t, float b, float c, float d)
		{
			return c * ((t = t / d - 1) * t * t * t * t + 1) + b;
		}

		public static float easeInOut(float t, float b, float c, float d)
		{
			if( (t = t / (d * 0.5f)) < 1 )
				return c * 0.5f * t * t * t * t * t + b;

			return c * 0.5f * ((t -= 2) * t * t * t * t + 2) + b;
		}
	}
}
