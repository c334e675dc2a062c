using System;
using System.Globalization;
using System.Reflection;

namespace com.branevia.system
{
	/// <summary>
	///
	///     #PACKAGE: com.branevia.system
	///     #FILENAME: Reflection.cs
	///     #CLASS: Reflection
	///
	/// </summary>
	public class Reflection
	{
		protected const BindingFlags _FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		
		/// <summary>
		/// 	#METHOD: GetValue
		/// 	#SYNTAX: public static T GetValue&lt;T&gt;( object p_target, string p_name );
		///     #DESCRIPTION: Reads the instance field or property named p_name, converted to T when it is another number type
		/// </summary>
		public static T GetValue<T>( object p_target, string p_name )
		{
			object _v;
			FieldInfo _f = FindField( p_target, p_name );
			if ( _f != null ) {
				_v = _f.GetValue( p_target );
			} else {
				PropertyInfo _p = FindProperty( p_target, p_name );
				if ( _p == null || !_p.CanRead ) throw NotFound( p_target, p_name, "readable" );
				_v = _p.GetValue( p_target, null );
			}
			return (T)ConvertTo( _v, typeof( T ) );
		}
		
		/// <summary>
		/// 	#METHOD: SetValue
		/// 	#SYNTAX: public static void SetValue( object p_target, string p_name, object p_value );
		///     #DESCRIPTION: Writes the instance field or property named p_name, converting p_value to its type when it is another number type
		/// </summary>
		public static void SetValue( object p_target, string p_name, object p_value )
		{
			FieldInfo _f = FindField( p_target, p_name );
			if ( _f != null ) {
				_f.SetValue( p_target, ConvertTo( p_value, _f.FieldType ) );
				return;
			}
			PropertyInfo _p = FindProperty( p_target, p_name );
			if ( _p == null || !_p.CanWrite ) throw NotFound( p_target, p_name, "writable" );
			_p.SetValue( p_target, ConvertTo( p_value, _p.PropertyType ), null );
		}
		
		/// <summary>
		/// 	#METHOD: FindField
		/// 	#SYNTAX: protected static FieldInfo FindField( object p_target, string p_name );
		///     #DESCRIPTION: The instance field named p_name, from the target's own type down through its base types, or null; fields are looked up before properties
		/// </summary>
		protected static FieldInfo FindField( object p_target, string p_name )
		{
			if ( p_target == null ) throw new ArgumentNullException( "p_target" );
			for ( Type _t = p_target.GetType(); _t != null; _t = _t.BaseType ) {
				FieldInfo _f = _t.GetField( p_name, _FLAGS );
				if ( _f != null ) return _f;
			}
			return null;
		}
		
		/// <summary>
		/// 	#METHOD: FindProperty
		/// 	#SYNTAX: protected static PropertyInfo FindProperty( object p_target, string p_name );
		///     #DESCRIPTION: The instance property named p_name, from the target's own type down through its base types; indexers are skipped: only plain properties have a name to tween
		/// </summary>
		protected static PropertyInfo FindProperty( object p_target, string p_name )
		{
			for ( Type _t = p_target.GetType(); _t != null; _t = _t.BaseType ) {
				foreach ( PropertyInfo _p in _t.GetProperties( _FLAGS ) ) {
					if ( _p.Name == p_name && _p.GetIndexParameters().Length == 0 ) return _p;
				}
			}
			return null;
		}
		
		/// <summary>
		/// 	#METHOD: ConvertTo
		/// 	#SYNTAX: protected static object ConvertTo( object p_value, Type p_type );
		///     #DESCRIPTION: p_value converted to p_type when both are IConvertible (another number type, say), else p_value itself
		/// </summary>
		protected static object ConvertTo( object p_value, Type p_type )
		{
			if ( p_value == null || p_type.IsInstanceOfType( p_value ) ) return p_value;
			if ( p_value is IConvertible && typeof( IConvertible ).IsAssignableFrom( p_type ) ) {
				return Convert.ChangeType( p_value, p_type, CultureInfo.InvariantCulture );
			}
			return p_value;
		}
		
		/// <summary>
		/// 	#METHOD: NotFound
		/// 	#SYNTAX: protected static Exception NotFound( object p_target, string p_name, string p_kind );
		///     #DESCRIPTION: The exception thrown when the target has no p_kind field or property named p_name
		/// </summary>
		protected static Exception NotFound( object p_target, string p_name, string p_kind )
		{
			return new MissingMemberException( p_target.GetType().FullName, p_name + " (no " + p_kind + " field or property)" );
		}
	}
}
