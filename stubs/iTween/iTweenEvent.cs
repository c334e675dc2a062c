// Stand-in for iTween's visual editor component iTweenEvent: a named tween set up on an object, played on demand.
using System.Collections;
using UnityEngine;

/// <summary>A tween configured by the host (name, kind, arguments) and started by Play().</summary>
public class iTweenEvent : MonoBehaviour
{
	public enum TweenType { RotateTo, PunchScale }

	public string tweenName = "";
	public TweenType type;
	public Hashtable values = new Hashtable();

	/// <summary>The event of that name on the object, or null when it has none.</summary>
	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		if (obj == null) return null;
		foreach (Component c in obj.GetComponents(typeof(iTweenEvent)))
		{
			iTweenEvent e = (iTweenEvent)c;
			if (e.tweenName == name) return e;
		}
		return null;
	}

	public void Play()
	{
		Hashtable args = new Hashtable(values ?? new Hashtable());
		GameObject go = gameObject;
		switch (type)
		{
			case TweenType.RotateTo: iTween.RotateTo(go, args); break;
			case TweenType.PunchScale: iTween.PunchScale(go, args); break;
		}
	}
}
