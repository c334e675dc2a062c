/// <summary>
/// An entry of GUIFontLibrary.fontList, found there by name.
/// </summary>
[System.Serializable]
public class GUIFont
{
	public string name;
}
