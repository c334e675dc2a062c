/*
 * Arithmetic on boxed tween values whose type is known only at runtime. Add, Sub and Mult first
 * match the value's short Type.Name against the Unity structs listed in TweenMathTypes, then fall
 * back to numeric primitives by TypeCode. Any other type throws. Results come back boxed. Lerp
 * returns v1 plus v2 scaled by r, so r=0 yields v1 and r=1 yields v1+v2; passing end minus start,
 * as Sub gives, makes r=1 land on the end value.
 */
namespace com.branevia.transitions.math
{
	using System;
	using UnityEngine;

	internal class TweenMath
	{
		public TweenMath() {}
		
		public static object Add(object v1, object v2) {
			// v2 is cast to v1's type, so both operands must be the same type. A null v1 throws on
			// GetType.
			Type t = v1.GetType( );

			switch( t.Name ) {
			case TweenMathTypes.VECTOR3:
				return (Vector3)v1 + (Vector3)v2;
					
			case TweenMathTypes.QUATERNION:
				// Quaternions are added component by component, not composed as rotations, so the
				// sum is generally not unit length.
				Quaternion a1 = (Quaternion)v1, a2 = (Quaternion)v2;
				Quaternion ax = new Quaternion( a1.x + a2.x, a1.y + a2.y, a1.z + a2.z, a1.w + a2.w );
				return ax;
					
			case TweenMathTypes.VECTOR2:
				return (Vector2)v1 + (Vector2)v2;
					
			case TweenMathTypes.COLOR:
				return (Color)v1 + (Color)v2;
					
			case TweenMathTypes.RECT:
				Rect rect1 = (Rect)v1, rect2 = (Rect)v2;
				// The Rect is rebuilt from summed xMin, yMin, width and height, so position and
				// size add independently.
				Rect rect3 = new Rect(rect1.xMin + rect2.xMin, rect1.yMin + rect2.yMin, rect1.width + rect2.width, rect1.height + rect2.height);
					
				return rect3;
					
			case TweenMathTypes.VECTOR4:
				return (Vector4)v1 + (Vector4)v2;
			}
			// Any name not matched above, including every primitive, goes to the TypeCode
			// fallback.
			return AddVal(v1, v2);
		}
		
		public static object Sub(object v1, object v2) {
			string t = v1.GetType().Name;

			switch( t ) {
			case TweenMathTypes.VECTOR3:
				return (Vector3)v1 - (Vector3)v2;
					
			case TweenMathTypes.QUATERNION:
				Quaternion a1 = (Quaternion)v1, a2 = (Quaternion)v2;
				Quaternion ax = new Quaternion( a1.x - a2.x, a1.y - a2.y, a1.z - a2.z, a1.w - a2.w );
					
				return ax;
					
			case TweenMathTypes.VECTOR2:
				return (Vector2)v1 - (Vector2)v2;
					
			case TweenMathTypes.COLOR:
				return (Color)v1 - (Color)v2;
					
			case TweenMathTypes.RECT:
				Rect rect1 = (Rect)v1, rect2 = (Rect)v2;
				Rect rect3 = new Rect(rect1.xMin - rect2.xMin, rect1.yMin - rect2.yMin, rect1.width - rect2.width, rect1.height - rect2.height);
					
				return rect3;
					
			case TweenMathTypes.VECTOR4:
				return (Vector4)v1 - (Vector4)v2;
			}

			return SubVal(v1, v2);
		}
		
		public static object Mult(object v1, float v2) {
			string t = v1.GetType().Name;

			switch( t ) {
			case TweenMathTypes.VECTOR3:
				// Vector3(10,0,0) times 0.25 gives (2.5,0,0); through Lerp this is the part of the
				// change reached at ratio 0.25.
				return (Vector3)v1 * v2;
					
			case TweenMathTypes.QUATERNION:
				Quaternion a1 = (Quaternion)v1;
				Quaternion ax = new Quaternion( a1.x * v2, a1.y * v2, a1.z * v2, a1.w * v2 );
				return ax;
					
			case TweenMathTypes.VECTOR2:
				return (Vector2)v1 * v2;
					
			case TweenMathTypes.COLOR:
				return (Color)v1 * v2;
					
			case TweenMathTypes.RECT:
				Rect rect1 = (Rect)v1;
				Rect rect2 = new Rect(rect1.xMin * v2, rect1.yMin * v2, rect1.width * v2, rect1.height * v2);
					
				return rect2;
					
			case TweenMathTypes.VECTOR4:
				return (Vector4)v1 * v2;
			}
			return MultVal(v1, v2);
		}

		/// <summary>
		/// C# promotes byte, sbyte, Int16 and UInt16 operands to int, so those sums come back boxed
		/// as Int32: (byte)200 + (byte)100 gives Int32 300. Char throws its own exception, and
		/// types without a case, such as Boolean or String, reach the final throw.
		/// </summary>
		private static object AddVal(object v1, object v2) {
			switch( Type.GetTypeCode( v1.GetType() ) ) {
			case TypeCode.Byte:
				return (byte)v1 + (byte)v2;
					
			case TypeCode.Char:
				throw new Exception("Type not supported yeat");
					
			case TypeCode.Decimal:
				return (decimal)v1 + (decimal)v2;
					
			case TypeCode.Double:
				return (double)v1 + (double)v2;
					
			case TypeCode.Int16:
				return (Int16)v1 + (Int16)v2;
            
			case TypeCode.Int32:
				return (Int32)v1 + (Int32)v2;
            
			case TypeCode.Int64:
				return (Int64)v1 + (Int64)v2;
					
			case TypeCode.SByte:
				return (sbyte)v1 + (sbyte)v2;
					
			case TypeCode.Single:
				return (float)v1 + (float)v2;
					
			case TypeCode.UInt16:
				return (UInt16)v1 + (UInt16)v2;

			case TypeCode.UInt32:
				return (UInt32)v1 + (UInt32)v2;
					
			case TypeCode.UInt64:
				return (UInt64)v1 + (UInt64)v2;
					
			}
			
			throw new Exception("Type not supported");
		}

		/// <summary>
		/// Uses the same promotion as AddVal: (byte)5 - (byte)10 gives Int32 -5 instead of a byte.
		/// </summary>
		private static object SubVal(object v1, object v2) {
			switch( Type.GetTypeCode( v1.GetType() ) ) {
			case TypeCode.Byte:
				return (byte)v1 - (byte)v2;
					
			case TypeCode.Char:
				throw new Exception("Type not supported yeat");
					
			case TypeCode.Decimal:
				return (decimal)v1 - (decimal)v2;
					
			case TypeCode.Double:
				return (double)v1 - (double)v2;
					
			case TypeCode.Int16:
				return (Int16)v1 - (Int16)v2;
            
			case TypeCode.Int32:
				return (Int32)v1 - (Int32)v2;
            
			case TypeCode.Int64:
				return (Int64)v1 - (Int64)v2;
					
			case TypeCode.SByte:
				return (sbyte)v1 - (sbyte)v2;
					
			case TypeCode.Single:
				return (float)v1 - (float)v2;
					
			case TypeCode.UInt16:
				return (UInt16)v1 - (UInt16)v2;

			case TypeCode.UInt32:
				return (UInt32)v1 - (UInt32)v2;
					
			case TypeCode.UInt64:
				return (UInt64)v1 - (UInt64)v2;
					
			}
			
			throw new Exception("Type not supported");
		}

		/// <summary>
		/// Int64 and UInt64 also pass through double, so magnitudes above 2^53 lose precision.
		/// Decimal converts the float factor to decimal first.
		/// </summary>
		private static object MultVal(object v1, float v2) {
			switch( Type.GetTypeCode( v1.GetType() ) ) {
			case TypeCode.Byte:
				// Integers are multiplied in double and cast back, so a factor of 0.5 halves them;
				// the fraction of the product is dropped.
				return (Int32)((byte)v1 * (double)v2);
					
			case TypeCode.Char:
				throw new Exception("Type not supported yeat");
					
			case TypeCode.Decimal:
				return (decimal)v1 * (decimal)v2;
					
			case TypeCode.Double:
				return (double)v1 * v2;
					
			case TypeCode.Int16:
				return (Int32)((Int16)v1 * (double)v2);
            
			case TypeCode.Int32:
				return (Int32)((Int32)v1 * (double)v2);
            
			case TypeCode.Int64:
				return (Int64)((Int64)v1 * (double)v2);
					
			case TypeCode.SByte:
				return (Int32)((sbyte)v1 * (double)v2);
					
			case TypeCode.Single:
				return (float)v1 * (float)v2;
					
			case TypeCode.UInt16:
				return (Int32)((UInt16)v1 * (double)v2);

			case TypeCode.UInt32:
				return (UInt32)((UInt32)v1 * (double)v2);
					
			case TypeCode.UInt64:
				return (UInt64)((UInt64)v1 * (double)v2);
					
			}
			
			throw new Exception("Type not supported");
		}

		public static object Lerp(object v1, object v2, float r) {
			// Add sees v1's type first, so the product must share it. For an Int32 v1 of 0, v2 of
			// 10 and r = 0.55, Mult gives (int)5.5 = 5 and the result is 5.
			return TweenMath.Add(v1, TweenMath.Mult(v2, r));
		}
	}

	/// <summary>
	/// These short Type.Name strings serve as case labels, which must be compile-time constants.
	/// Matching by Name ignores namespace.
	/// </summary>
	internal class TweenMathTypes
	{
		public const string VECTOR2 = @"Vector2";
		public const string VECTOR3 = @"Vector3";
		public const string VECTOR4 = @"Vector4";
		public const string QUATERNION = @"Quaternion";
		public const string COLOR = @"Color";
		public const string RECT = @"Rect";

		public TweenMathTypes()
		{
		}
	}
}
