// Stand-in for the iTween add-on: tweens as components run each frame, with their callbacks.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One running tween, added as a component to the tweened object. The static members start tweens
/// from a Hashtable of arguments (keys matched case-insensitively); each instance waits its delay,
/// reads its start values, eases toward its end values each frame (scaled time), then sets the exact
/// end, sends "oncomplete" and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInSine, easeOutSine, easeInOutSine, easeOutQuart, easeOutQuint,
		easeInExpo, easeOutExpo, easeInOutExpo, easeInBack, easeOutBack
	}

	const float Eps = 1e-4f;
	static System.Random shakeRandom = new System.Random(1);

	// The shake offsets repeat after each EngineHost.Reset, without using the game's Random.
	static iTween() { EngineHost.resetters.Add(() => shakeRandom = new System.Random(1)); }

	string method;        // "MoveTo", "PunchScale", ... as called
	string kind;          // "move", "scale", "rotate", "color", "punch", "shake", "stab"
	Hashtable args;
	float time, delay, elapsed;
	EaseType ease;
	bool pingpong, reverse, local, begun, stopped;
	Vector3 from, to;
	Color cfrom, cto;
	Quaternion rot0;

	// ---- Arguments ----

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		// An odd last argument with no value after it is dropped here, while iTween's Hash logs an
		// error and returns null when the argument count is odd.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static Hashtable Clean(Hashtable h)
	{
		Hashtable r = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (h != null) foreach (DictionaryEntry e in h) if (e.Key is string) r[e.Key] = e.Value;
		return r;
	}

	static float F(object o) { return Convert.ToSingle(o, CultureInfo.InvariantCulture); }

	static float Num(Hashtable args, string key, float def) { return args.Contains(key) && args[key] != null ? F(args[key]) : def; }

	static string Str(Hashtable args, string key) { return args[key] == null ? "" : args[key].ToString().ToLowerInvariant(); }

	static bool IsLocal(Hashtable args) { return (args.Contains("islocal") && Convert.ToBoolean(args["islocal"])) || Str(args, "space") == "self"; }

	/// <summary>The vector under key (a Vector3, or a Transform read by pick), then x/y/z override.</summary>
	static Vector3 Vec(Hashtable args, string key, Vector3 baseValue, Func<Transform, Vector3> pick)
	{
		Vector3 v = baseValue;
		object o = args[key];
		if (o is Vector3) v = (Vector3)o;
		else if (o is Vector2) v = (Vector2)o;
		else if (o is Transform) v = pick((Transform)o);
		if (args.Contains("x")) v.x = F(args["x"]);
		if (args.Contains("y")) v.y = F(args["y"]);
		if (args.Contains("z")) v.z = F(args["z"]);
		return v;
	}

	// ---- Starting tweens ----

	static iTween Launch(GameObject target, string method, string kind, Hashtable h)
	{
		if (target == null) return null;
		iTween t = target.AddComponent<iTween>();
		t.method = method;
		t.kind = kind;
		t.args = Clean(h);
		t.Init();
		return t;
	}

	void Init()
	{
		time = Num(args, "time", 1f);
		delay = Num(args, "delay", 0f);
		ease = EaseType.easeOutExpo;
		object e = args["easetype"];
		if (e is EaseType) ease = (EaseType)e;
		else if (e != null) { EaseType parsed; if (Enum.TryParse(e.ToString(), true, out parsed)) ease = parsed; }
		// Only "pingpong" is read, so a "loop" tween runs once and stops here, while iTween starts
		// a "loop" tween again from its start each time it ends.
		pingpong = Str(args, "looptype") == "pingpong";
		local = IsLocal(args);
		// *From tweens show the given value at once and tween back to the value the object has now.
		if (method == "MoveFrom") { to = Pos(); from = Vec(args, "position", to, tr => local ? tr.localPosition : tr.position); SetPos(from); }
		if (method == "ScaleFrom") { to = transform.localScale; from = Vec(args, "scale", to, tr => tr.localScale); transform.localScale = from; }
		if (method == "FadeFrom")
		{
			Renderer r = gameObject.renderer;
			if (r != null) { cto = r.material.color; cfrom = cto; cfrom.a = Alpha(cto.a); r.material.color = cfrom; }
		}
	}

	/// <summary>The alpha of FadeTo/FadeFrom: "amount" if given, else "alpha".</summary>
	float Alpha(float def) { return args.Contains("amount") ? F(args["amount"]) : Num(args, "alpha", def); }

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", "move", args); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "MoveFrom", "move", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "MoveBy", "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", "scale", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "ScaleFrom", "scale", args); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, "ScaleBy", "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "RotateTo", "rotate", args); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, "PunchPosition", "punch", args); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, "PunchRotation", "punch", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "PunchScale", "punch", args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "ShakePosition", "shake", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "FadeTo", "color", args); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, "FadeFrom", "color", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "ColorTo", "color", args); }

	/// <summary>Plays "audioclip" once on the object's AudioSource (added if missing), now or after "delay".</summary>
	public static void Stab(GameObject target, Hashtable args)
	{
		if (target == null) return;
		Hashtable h = Clean(args);
		if (Num(h, "delay", 0f) > 0f) { Launch(target, "Stab", "stab", h); return; }
		Send(h, "onstart", "onstartparams", target);
		PlayStab(target, h);
		Finished(h, target);
	}

	static void PlayStab(GameObject target, Hashtable args)
	{
		AudioClip clip = args["audioclip"] as AudioClip;
		if (clip == null) return;
		AudioSource source = target.audio;
		if (source == null) source = target.AddComponent<AudioSource>();
		source.pitch = Num(args, "pitch", 1f);
		source.volume = Num(args, "volume", 1f);
		source.PlayOneShot(clip);
	}

	/// <summary>An immediate step toward "position", smoothed over a twentieth of "time": deltaTime/(time/20) of the way.</summary>
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		if (target == null) return;
		Hashtable h = Clean(args);
		bool isLocal = IsLocal(h);
		Transform tr = target.transform;
		Vector3 cur = isLocal ? tr.localPosition : tr.position;
		Vector3 goal = Vec(h, "position", cur, t => isLocal ? t.localPosition : t.position);
		float time = Num(h, "time", 1f);
		float k = time > 0f ? Mathf.Clamp01(Time.deltaTime / (time / 20f)) : 1f;
		Vector3 next = cur + (goal - cur) * k;
		if (isLocal) tr.localPosition = next; else tr.position = next;
	}

	// ---- Stopping and counting ----

	static iTween[] On(GameObject target)
	{
		if (target == null) return new iTween[0];
		Component[] found = target.GetComponents(typeof(iTween));
		return Array.ConvertAll(found, c => (iTween)c);
	}

	public static int Count(GameObject target)
	{
		int n = 0;
		foreach (iTween t in On(target)) if (!t.stopped) n++;
		return n;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in On(target)) t.Kill();
	}

	/// <summary>Stops the tweens of a type ("move", "scale", "punch", ...) or method ("punchscale").</summary>
	public static void Stop(GameObject target, string type)
	{
		string t = (type ?? "").ToLowerInvariant();
		foreach (iTween tw in On(target))
			if (tw.kind == t || tw.method.ToLowerInvariant().StartsWith(t)) tw.Kill();
	}

	void Kill()
	{
		if (stopped) return;
		stopped = true;
		Destroy(this);
	}

	// ---- Running ----

	void Update()
	{
		// Time.deltaTime is always used here, because the "ignoretimescale" argument that iTween
		// reads is never looked at, so a zero time scale freezes every tween.
		Step(Time.deltaTime);
	}

	void Step(float dt)
	{
		if (stopped || method == null) return;
		elapsed += dt;
		if (!begun)
		{
			if (elapsed < delay - Eps) return;
			elapsed = Math.Max(0f, elapsed - delay);
			begun = true;
			Begin();
			if (stopped) return;
		}
		if (kind == "stab") { PlayStab(gameObject, args); Finish(); return; }
		if (pingpong && time > 0f)
		{
			while (elapsed >= time) { elapsed -= time; reverse = !reverse; }
			Apply(reverse ? 1f - elapsed / time : elapsed / time);
			return;
		}
		if (elapsed >= time - Eps) { Apply(1f); Finish(); }
		else Apply(elapsed / time);
	}

	/// <summary>The tween really starts: a newer tween of the same kind replaces a running one, start values are read.</summary>
	void Begin()
	{
		if (kind == "move" || kind == "scale" || kind == "rotate" || kind == "color")
			foreach (iTween other in On(gameObject))
				if (other != this && other.begun && other.kind == kind) other.Kill();
		Transform tr = transform;
		switch (method)
		{
			case "MoveTo":
				from = Pos();
				to = Vec(args, "position", from, t => local ? t.localPosition : t.position);
				break;
			case "MoveBy":
				local = false;
				from = tr.position;
				Vector3 d = Vec(args, "amount", Vector3.zero, t => t.position);
				to = from + (Str(args, "space") == "world" ? d : tr.rotation * d);
				break;
			case "ScaleTo":
				from = tr.localScale;
				to = Vec(args, "scale", from, t => t.localScale);
				break;
			case "ScaleBy":
				from = tr.localScale;
				to = Vector3.Scale(from, Vec(args, "amount", Vector3.one, t => t.localScale));
				break;
			case "RotateTo":
				from = local ? tr.localEulerAngles : tr.eulerAngles;
				Vector3 goal = Vec(args, "rotation", from, t => local ? t.localEulerAngles : t.eulerAngles);
				to = new Vector3(Shortest(from.x, goal.x), Shortest(from.y, goal.y), Shortest(from.z, goal.z));
				break;
			case "PunchPosition":
			case "ShakePosition":
				from = Pos();
				to = Vec(args, "amount", Vector3.zero, t => t.position);
				break;
			case "PunchScale":
				from = tr.localScale;
				to = Vec(args, "amount", Vector3.zero, t => t.localScale);
				break;
			case "PunchRotation":
				rot0 = tr.localRotation;
				to = Vec(args, "amount", Vector3.zero, t => t.localEulerAngles);
				break;
			case "FadeTo":
			case "ColorTo":
				Renderer r = gameObject.renderer;
				if (r == null) break;
				cfrom = r.material.color;
				cto = cfrom;
				if (args["color"] is Color) cto = (Color)args["color"];
				if (args.Contains("r")) cto.r = F(args["r"]);
				if (args.Contains("g")) cto.g = F(args["g"]);
				if (args.Contains("b")) cto.b = F(args["b"]);
				if (method == "FadeTo") cto.a = Alpha(cto.a);
				else if (args.Contains("a")) cto.a = F(args["a"]);
				break;
		}
		if (args.Contains("speed") && (kind == "move" || kind == "scale" || kind == "rotate"))
		{
			float speed = F(args["speed"]);
			if (speed > 0f) time = Vector3.Distance(from, to) / speed;
		}
		Send(args, "onstart", "onstartparams", gameObject);
	}

	static float Shortest(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return a + d;
	}

	Vector3 Pos() { return local ? transform.localPosition : transform.position; }

	void SetPos(Vector3 v) { if (local) transform.localPosition = v; else transform.position = v; }

	/// <summary>Shows the tween at fraction p of its time; p = 1 gives the exact end (or start, for punch and shake).</summary>
	void Apply(float p)
	{
		bool end = p >= 1f;
		float e = end ? 1f : Ease(ease, p);
		Vector3 v = end ? to : from + (to - from) * e;
		switch (kind)
		{
			case "move": SetPos(v); break;
			case "scale": transform.localScale = v; break;
			case "rotate": if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
			case "color":
				Renderer r = gameObject.renderer;
				if (r != null) r.material.color = end ? cto : cfrom + (cto - cfrom) * e;
				break;
			case "punch":
				float f = end ? 0f : Punch(p);
				if (method == "PunchPosition") SetPos(from + to * f);
				else if (method == "PunchScale") transform.localScale = from + to * f;
				else transform.localRotation = end ? rot0 : rot0 * Quaternion.Euler(to * f);
				break;
			case "shake":
				if (end) { SetPos(from); break; }
				float k = 1f - p;
				SetPos(from + new Vector3(to.x * Rnd(), to.y * Rnd(), to.z * Rnd()) * k);
				break;
		}
	}

	static float Rnd() { return (float)(shakeRandom.NextDouble() * 2.0 - 1.0); }

	/// <summary>A decaying bounce: out toward the amount first, back and forth, settling at 0.</summary>
	static float Punch(float p)
	{
		// Five half-waves that shrink as (1 - p)^1.5; at p = 0.1 this gives sin(π/2) * 0.9^1.5 ≈
		// 0.854. iTween's own punch curve shrinks as 2^(-10p) instead, so the bounces here are
		// shaped differently.
		return Mathf.Sin(p * Mathf.PI * 5f) * (float)Math.Pow(1.0 - p, 1.5);
	}

	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		float pi = Mathf.PI;
		switch (type)
		{
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * pi / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * pi / 2f);
			case EaseType.easeInOutSine: return -(Mathf.Cos(pi * t) - 1f) / 2f;
			case EaseType.easeOutQuart: return 1f - (float)Math.Pow(1f - t, 4);
			case EaseType.easeOutQuint: return 1f - (float)Math.Pow(1f - t, 5);
			case EaseType.easeInExpo: return 1f - OutExpo(1f - t);
			// iTween's easeOutExpo reaches only 1 - 2^-10 at t = 1, while this one is divided by
			// that amount so that it ends at exactly 1.
			case EaseType.easeOutExpo: return OutExpo(t);
			case EaseType.easeInOutExpo: return t < 0.5f ? (1f - OutExpo(1f - 2f * t)) / 2f : 0.5f + OutExpo(2f * t - 1f) / 2f;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f;
		}
		return t;
	}

	/// <summary>1 - 2^(-10t), scaled so that it ends exactly at 1.</summary>
	static float OutExpo(float t) { return (float)((1.0 - Math.Pow(2, -10 * t)) / (1.0 - Math.Pow(2, -10))); }

	void Finish()
	{
		Kill();
		Finished(args, gameObject);
	}

	/// <summary>Sends "oncomplete" (with "oncompleteparams") to "oncompletetarget", or to the tweened object.</summary>
	static void Finished(Hashtable args, GameObject self)
	{
		GameObject target = args.Contains("oncompletetarget") ? args["oncompletetarget"] as GameObject : self;
		Send(args, "oncomplete", "oncompleteparams", target);
	}

	static void Send(Hashtable args, string key, string paramsKey, GameObject target)
	{
		string message = args[key] as string;
		if (string.IsNullOrEmpty(message) || target == null) return;
		if (args.Contains(paramsKey)) target.SendMessage(message, args[paramsKey]);
		else target.SendMessage(message);
	}
}
