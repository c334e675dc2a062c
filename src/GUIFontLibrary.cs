/*
 * Holds named fonts on a scene object that Start renames, so the static font property can find
 * that object once by name and cache it; the indexer returns the first font with a matching name,
 * or null.
 */
using UnityEngine;

[System.Serializable]
public class GUIFontLibrary : MonoBehaviour
{
	private static	GUIFontLibrary	_font;
	public			GUIFont[]		fontList;
	
	void Start()
	{
		name = "_GUIFontLibrary";
	}
	
	public static GUIFontLibrary font
	{
		get {
			if( _font == null ) {
				_font = (GUIFontLibrary)GameObject.Find( "_GUIFontLibrary" ).GetComponent(typeof( GUIFontLibrary ));
			}
				
			return _font;	
		}
	}
	
	public GUIFont this[string name]
	{
		get {
			for( int i = fontList.Length, t = 0; t < i; t++ ) {
				if( fontList[t].name == name ) {
					return fontList[t];
				}
			}
			
			return null;
		}
	}
}
