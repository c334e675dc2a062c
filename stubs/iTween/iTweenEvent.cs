// Stand-in for iTween's visual editor component iTweenEvent: a named tween set up on an object, played on demand.
using System.Collections;
using UnityEngine;

/// <summary>A tween configured by the host (name, kind, arguments) and started by Play().</summary>
public class iTweenEvent : MonoBehaviour
{
	public enum TweenType
	{
		MoveTo, MoveFrom, MoveBy, ScaleTo, ScaleFrom, ScaleBy, RotateTo,
		PunchPosition, PunchRotation, PunchScale, ShakePosition, FadeTo, FadeFrom, ColorTo, Stab
	}

	public string tweenName = "";
	public TweenType type = TweenType.MoveTo;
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
			case TweenType.MoveTo: iTween.MoveTo(go, args); break;
			case TweenType.MoveFrom: iTween.MoveFrom(go, args); break;
			case TweenType.MoveBy: iTween.MoveBy(go, args); break;
			case TweenType.ScaleTo: iTween.ScaleTo(go, args); break;
			case TweenType.ScaleFrom: iTween.ScaleFrom(go, args); break;
			case TweenType.ScaleBy: iTween.ScaleBy(go, args); break;
			case TweenType.RotateTo: iTween.RotateTo(go, args); break;
			case TweenType.PunchPosition: iTween.PunchPosition(go, args); break;
			case TweenType.PunchRotation: iTween.PunchRotation(go, args); break;
			case TweenType.PunchScale: iTween.PunchScale(go, args); break;
			case TweenType.ShakePosition: iTween.ShakePosition(go, args); break;
			case TweenType.FadeTo: iTween.FadeTo(go, args); break;
			case TweenType.FadeFrom: iTween.FadeFrom(go, args); break;
			case TweenType.ColorTo: iTween.ColorTo(go, args); break;
			case TweenType.Stab: iTween.Stab(go, args); break;
		}
	}
}
