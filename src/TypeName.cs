/*
 * String constants equal to the short Type.Name of each type that can be held as a variable, so a
 * value's runtime type name can be compared against them.
 */
using System;using UnityEngine;

//Type to be used for easier access to types supported as variables
public class TypeName
{
	public const string INT			= @"Int32";
	public const string UINT		= @"UInt32";
	public const string CHAR		= @"Char";
	/// <summary>
	/// A C# float reports its Type.Name as Single, just as an int reports Int32.
	/// </summary>
	public const string FLOAT		= @"Single";
	public const string DOUBLE		= @"Double";
	public const string VECTOR2     = @"Vector2";
    public const string VECTOR3     = @"Vector3";
    public const string VECTOR4     = @"Vector4";
	public const string QUATERNION	= @"Quaternion";
	public const string COLOR		= @"Color";
	public const string XCOLOR		= @"XColor";
	public const string RECT        = @"Rect";
	public const string TEXTURE     = @"Texture";
	public const string GUICONTENT	= @"GUIContent";
	public const string TRANSFORM	= @"Transform";
	public const string STRING      = @"String";
	public const string KEYCODE		= @"KeyCode";
}
