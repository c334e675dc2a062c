/*
 * Exercises the framework's runtime pieces through the EngineHost frame driver: the Core update
 * list and coroutines, timers, the system controller with its send and queue loaders, UTween
 * tweening, form building, a queue, a font library and two PlayMaker actions. Scene-based tests
 * begin with Sistema or Escena.Nueva so nothing from an earlier test keeps running. EngineHost.Run
 * advances simulated time and EngineHost.Frame a single frame, and the assertions read state
 * between those steps, so each expectation rests on the order of calls and the time passed. Small
 * helper types count the calls the framework makes on them.
 */
using System.Collections;
using System.Globalization;
using System.Text;
using com.branevia.system;
using com.branevia.transitions;
using com.branevia.transitions.easing;
using com.branevia.transitions.events;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	/// <summary>
	/// Counts how many times the framework calls Update on it.
	/// </summary>
	class Nodo : IUpdateable
	{
		public int veces;
		public void Update() { veces++; }
	}

	/// <summary>
	/// Records how often it is started and updated, and sets GC after the given number of updates;
	/// the queue test then expects no further updates, so GC marks it as finished.
	/// </summary>
	class Conexion : ConnectionNode
	{
		public int arrancada, actualizada;
		readonly int frames;
		public Conexion(int frames) { this.frames = frames; }
		public override void StartConnection() { arrancada++; }
		/// <summary>
		/// With frames = 2 the second Update sets GC, and with frames = 1 the first does.
		/// </summary>
		public override void Update() { if (++actualizada >= frames) GC = true; }
	}

	/// <summary>
	/// Tween target with a float, an int, a Color, a byte, a uint and a ulong field, plus an
	/// auto-property, so both field and property writes are covered.
	/// </summary>
	class Blanco
	{
		public float x;
		public int n;
		public Color color;
		public byte b;
		public uint u;
		public ulong l;
		public Vector3 posicion { get; set; }
	}

	/// <summary>
	/// Linear easing in the (time, begin, change, duration) form: at t = 0.5, b = 0, c = 10, d = 1
	/// it gives 5, which the tween tests check at the halfway point.
	/// </summary>
	static readonly Transition lineal = (t, b, c, d) => c * t / d + b;

	// The system controller as the editor leaves it in a scene: added, then Reset.
	static GameObject Sistema()
	{
		// Fresh scene and empty update list, so no node from a previous test is still updated.
		Escena.Nueva();
		Core.Clear<IUpdateable>();
		GameObject sistema = new GameObject("Sistema");
		sistema.AddComponent<SystemController>();
		sistema.SendMessage("Reset");
		return sistema;
	}

	/// <summary>
	/// Bumps the counter once before its first yield and once after it, showing that RunCoroutine
	/// runs the first step at once and the rest on the next frame.
	/// </summary>
	static IEnumerator Contar(int[] pasos)
	{
		pasos[0]++;
		yield return null;
		pasos[0]++;
	}

	[Fact]
	public void CoreActualizaSusNodosCadaFrameYLosOlvidaAlCambiarDeNivel()
	{
		GameObject sistema = Sistema();
		Nodo nodo = new Nodo(), otro = new Nodo();
		Core.Add<IUpdateable>(nodo);
		// Adding the same node twice keeps one entry: three adds give a count of 2, and nodo is
		// updated once per frame.
		Core.Add<IUpdateable>(nodo);
		Core.Add<IUpdateable>(otro);
		EngineHost.Run(3 / 60f);
		Assert.Equal(3, nodo.veces);
		Assert.Equal(2, Core.Count<IUpdateable>());
		Core.Remove<IUpdateable>(otro);
		Assert.False(Core.Contains<IUpdateable>(otro));
		Assert.True(Core.Contains<IUpdateable>(nodo));

		int[] pasos = { 0 };
		Core.RunCoroutine(Contar(pasos));
		Assert.Equal(1, pasos[0]);
		EngineHost.Frame();
		Assert.Equal(2, pasos[0]);

		// After a level load and one frame the update list is empty, yet the system object
		// survives under its new name.
		Application.LoadLevel("Menu");
		EngineHost.Frame();
		Assert.Equal(0, Core.Count<IUpdateable>());
		Assert.Same(sistema, GameObject.Find("@System Controller"));
	}

	[Fact]
	public void TimerLlamaUnaVezTrasSuRetrasoYSeBorraAlCambiarDeNivel()
	{
		GameObject sistema = Sistema();
		int llamadas = 0;
		// The 0.5 s timer fires once between 0.45 s and 0.55 s; the 5 s one is cleared before it
		// can fire.
		new Timer(0.5f, () => llamadas++);
		new Timer(5f, () => llamadas += 100);
		EngineHost.Run(0.45f);
		Assert.Equal(0, llamadas);
		// activeTimer counts pending timers; Timer.count drops to 1 once the short timer has
		// fired.
		Assert.Equal(2, sistema.GetComponent<TimerBehaviour>().activeTimer);
		EngineHost.Run(0.1f);
		Assert.Equal(1, llamadas);
		Assert.Equal(1, Timer.count);

		Nodo nodo = new Nodo();
		Core.Add<IUpdateable>(nodo);
		// Timer.Clear empties the timers but leaves other Core updateables in place.
		Timer.Clear();
		Assert.Equal(0, Timer.count);
		Assert.True(Core.Contains<IUpdateable>(nodo));

		// A timer made just before a level load is dropped: llamadas stays 1 and activeTimer
		// returns to 0.
		new Timer(0.1f, () => llamadas++);
		Application.LoadLevel("Menu");
		EngineHost.Run(1f);
		Assert.Equal(1, llamadas);
		Assert.Equal(0, sistema.GetComponent<TimerBehaviour>().activeTimer);
	}

	[Fact]
	public void UnTimerCuentaSuRetrasoDesdeQueSeCrea()
	{
		Sistema();
		float creado = -1, disparado = -1;
		// Made in a callback while Core.Update is still walking the timers after it.
		new Timer(0.05f, () => { creado = Time.time; new Timer(0.1f, () => disparado = Time.time); });
		new Timer(5f, null);
		EngineHost.Run(0.5f);
		// The gap between the nested timer's creation and its firing must be at least its 0.1 s
		// delay.
		Assert.True(disparado - creado >= 0.1f, "disparado a los " + (disparado - creado));
	}

	[Fact]
	public void SistemaArrancaEnviosYColasUnoTrasOtro()
	{
		GameObject sistema = Sistema();
		// Reset renames the first controller and adds a CoroutineBehavior; a second controller
		// keeps its name and gets no CoreBehaviour.
		Assert.Equal("@System Controller", sistema.name);
		Assert.NotNull(sistema.GetComponent<CoroutineBehavior>());
		GameObject segundo = new GameObject("Segundo");
		segundo.AddComponent<SystemController>();
		segundo.SendMessage("Reset");
		Assert.Equal("Segundo", segundo.name);
		Assert.Null(segundo.GetComponent<CoreBehaviour>());
		// Destroyed and given a frame, so the duplicate is gone before the sends run.
		Object.Destroy(segundo);
		EngineHost.Frame();

		Conexion suelta = new Conexion(2);
		// NetSend.Send starts the connection at once.
		NetSend.Send(suelta);
		Assert.Equal(1, suelta.arrancada);
		QueueLoader cola = new QueueLoader();
		Conexion a = new Conexion(2), b = new Conexion(1);
		cola.Add(a);
		cola.Add(b);
		bool completa = false;
		cola.OnComplete = () => completa = true;
		// Only the first node starts: a needs two updates, so b starts on the second frame and
		// OnComplete fires on the third, when b's single update sets GC.
		cola.Start();
		Assert.Equal(new[] { 1, 0 }, new[] { a.arrancada, b.arrancada });
		EngineHost.Frame();
		Assert.Equal(0, b.arrancada);
		EngineHost.Frame();
		Assert.Equal(1, b.arrancada);
		Assert.False(completa);
		EngineHost.Frame();
		Assert.True(completa);
		Assert.False(cola.IsRun);
		Assert.Equal(2, cola.ConnectionProcessed);
		// The finished node was dropped: no more updates.
		EngineHost.Frame();
		Assert.Equal(2, suelta.actualizada);
		Assert.Equal(1, b.actualizada);
	}

	[Fact]
	public void UTweenLlevaCamposYPropiedadesConSuTransicionYAvisa()
	{
		Sistema();
		Blanco blanco = new Blanco();
		string eventos = "";
		// At 0.5 s every value sits halfway, e.g. x = 0 + 10 * 0.5 / 1 = 5 and color.r halfway
		// from 0 to 1.
		UTween tween = UTween.To(blanco, 1f, new object[,] { { "x", 10f }, { "n", 4 }, { "color", Color.red }, { "posicion", new Vector3(2, 4, 6) } }, lineal)
			.AddListener(UTweenEventType.START, e => eventos += "S")
			.AddListener(UTweenEventType.COMPLETE, e => eventos += "C");
		EngineHost.Run(0.5f);
		Assert.Equal(5f, blanco.x, 2);
		Assert.Equal(2f, blanco.posicion.y, 2);
		Assert.Equal(0.5f, blanco.color.r, 2);
		// Past the 1 s duration every value lands exactly on its target, and START then COMPLETE
		// have each fired once.
		EngineHost.Run(0.6f);
		Assert.Equal(10f, blanco.x);
		Assert.Equal(4, blanco.n);
		Assert.Equal(new Vector3(2, 4, 6), blanco.posicion);
		Assert.Equal("SC", eventos);

		// From runs from the value given back to the current one, after its delay.
		Blanco desde = new Blanco { x = 1f };
		UTween.From(desde, 1f, new object[,] { { "x", 9f }, { "delay", 0.5f } }, new Transition(Back.easeOut));
		// Inside the delay the target already holds the from value 9.
		EngineHost.Run(0.25f);
		Assert.Equal(9f, desde.x);
		EngineHost.Run(1.5f);
		Assert.Equal(1f, desde.x, 3);

		// The same on integers of every width, with the delay listed first: they step through the
		// values between.
		Blanco enteros = new Blanco { b = 10, u = 10, l = 10 };
		UTween.From(enteros, 1f, new object[,] { { "delay", 0.5f }, { "b", (byte)200 }, { "u", 300u }, { "l", 5000UL } }, lineal);
		EngineHost.Run(0.25f);
		Assert.Equal(200, enteros.b);
		// At 1.0 s, halfway through the 1 s tween after its 0.5 s delay: b is about (200 + 10) / 2
		// = 105, u about 155 and l about 2505.
		EngineHost.Run(0.75f);
		Assert.InRange(enteros.b, 100, 110);
		Assert.InRange(enteros.u, 150u, 160u);
		Assert.InRange(enteros.l, 2480UL, 2530UL);
		EngineHost.Run(0.6f);
		// Each width ends exactly on its original 10.
		Assert.Equal(new ulong[] { 10, 10, 10 }, new ulong[] { enteros.b, enteros.u, enteros.l });

		// FromTo writes the start at once; overwrite ends the other tweens of the target first.
		Blanco otro = new Blanco();
		int completos = 0;
		UTween.FromTo(otro, 1f, "x", 3f, 6f, lineal).AddListener(UTweenEventType.COMPLETE, e => completos++);
		Assert.Equal(3f, otro.x);
		EngineHost.Run(0.5f);
		// After this overwrite at 0.5 s, COMPLETE has fired once in all and x ends at 0, so the
		// FromTo tween no longer writes x.
		UTween.To(otro, 1f, new object[,] { { "x", 0f }, { "overwrite", true } }, lineal);
		EngineHost.Run(1.1f);
		Assert.Equal(1, completos);
		Assert.Equal(0f, otro.x);

		Blanco curva = new Blanco();
		// An AnimationCurve rising from 0 to 1 serves as the easing; at the end x reaches 8.
		UTween.To(curva, 1f, "x", 8f, new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 0, 0)));
		EngineHost.Run(1.05f);
		Assert.Equal(8f, curva.x);
	}

	[Fact]
	public void UTweenSePausaInvierteCompletaYMata()
	{
		Sistema();
		Blanco blanco = new Blanco();
		UTween tween = UTween.To(blanco, 1f, "x", 10f, lineal);
		EngineHost.Run(0.3f);
		// Paused at 0.3 s, x holds 3 however long time runs.
		tween.Pause();
		EngineHost.Run(1f);
		Assert.Equal(3f, blanco.x, 1);
		tween.Resume();
		EngineHost.Run(0.2f);
		Assert.Equal(5f, blanco.x, 1);
		tween.Reverse();
		EngineHost.Run(0.25f);
		Assert.Equal(7.5f, blanco.x, 1);
		// Complete(false) on the reversed tween leaves x at 0; Play then runs it forward to 10.
		tween.Complete(false);
		Assert.Equal(0f, blanco.x);
		tween.Play();
		EngineHost.Run(1.1f);
		Assert.Equal(10f, blanco.x);

		Blanco a = new Blanco(), b = new Blanco();
		UTween[] todos = UTween.AllTo(new object[] { a, b }, 1f, new object[,] { { "x", 4f } }, lineal);
		EngineHost.Run(0.5f);
		// Kill leaves a at its halfway 2, while KillTweensOf and KillAll with false leave b at 4
		// and c at 6.
		todos[0].Kill();
		UTween.KillTweensOf(b, false);
		EngineHost.Run(1f);
		Assert.Equal(2f, a.x, 1);
		Assert.Equal(4f, b.x);

		Blanco c = new Blanco();
		UTween.To(c, 1f, "x", 6f, lineal);
		EngineHost.Frame();
		UTween.KillAll(false);
		Assert.Equal(6f, c.x);

		// A completion that ends another target's tweens leaves the frame's other tweens running.
		Blanco primero = new Blanco(), segundo = new Blanco(), tercero = new Blanco();
		UTween.To(primero, 0.5f, "x", 1f, lineal).AddListener(UTweenEventType.COMPLETE, e => UTween.KillTweensOf(segundo, true));
		UTween.To(segundo, 1f, "x", 1f, lineal);
		UTween.To(tercero, 1f, "x", 1f, lineal);
		EngineHost.Run(1.1f);
		// segundo was stopped at 0.5 s, about halfway, while tercero finished.
		Assert.InRange(segundo.x, 0.4f, 0.6f);
		Assert.Equal(1f, tercero.x);
	}

	[Fact]
	public void FormularioDaPostYGet()
	{
		WWWFormContainer contenedor = new WWWFormContainer();
		contenedor.AddField("a", 1);
		contenedor.AddField("b", "2");
		// ASCII cannot encode ñ, so it becomes '?' and is escaped as %3F.
		contenedor.AddField("c", "año", Encoding.ASCII);
		// Spaces become +, and & and = are percent-escaped.
		contenedor.AddField("d e", "x&y=z");
		CultureInfo cultura = CultureInfo.CurrentCulture, coma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		coma.NumberFormat.NumberDecimalSeparator = ",";
		// A comma decimal culture must not reach the value, which is written as 1.5; the finally
		// restores the culture.
		CultureInfo.CurrentCulture = coma;
		try { contenedor.AddField("f", 1.5f); } finally { CultureInfo.CurrentCulture = cultura; }
		// Binary data stays out of the GET string and goes to POST as binaryData beside the five
		// fields.
		contenedor.AddBinaryData("foto", new byte[] { 7 }, "foto.png");
		Assert.Equal("a=1&b=2&c=a%3Fo&d+e=x%26y%3Dz&f=1.5", contenedor.GETForm());
		WWWForm form = contenedor.POSTForm();
		Assert.Equal(5, form.fields.Count);
		Assert.Equal("c", form.fields[2].Key);
		Assert.Equal(new byte[] { 7 }, form.binaryData[0].Value);
		Assert.Equal("", new WWWFormContainer().GETForm());
	}

	[Fact]
	public void ColaSacaPrimeroLoPrimero()
	{
		XQueue<int> cola = new XQueue<int>();
		cola.Enqueue(1);
		cola.Enqueue(2);
		cola.Enqueue(3);
		Assert.Equal(1, cola.Dequeue());
		// ToString lists the remaining items oldest first.
		Assert.Equal("[2,3]", cola.ToString());
	}

	[Fact]
	public void BibliotecaDeFuentesDaLaFuenteDeUnNombre()
	{
		Escena.Nueva();
		GUIFont titulo = new GUIFont { name = "Titulo" };
		new GameObject("Fuentes").AddComponent<GUIFontLibrary>().fontList = new[] { titulo };
		EngineHost.Frame();
		// After one frame the library maps each GUIFont by name; an unknown name gives null.
		Assert.Same(titulo, GUIFontLibrary.font["Titulo"]);
		Assert.Null(GUIFontLibrary.font["Otra"]);
	}

	[Fact]
	public void AccionesDestruyenHijosYTocanUnSonido()
	{
		Escena.Nueva();
		GameObject duenio = new GameObject("Duenio"), otro = new GameObject("Otro");
		new GameObject("H1").transform.parent = duenio.transform;
		new GameObject("H2").transform.parent = otro.transform;
		DestroyChildren destruir = new DestroyChildren();
		destruir.Reset();
		destruir.gameObject = new FsmOwnerDefault();
		destruir.delay = 0.5f;
		destruir.Owner = duenio;
		// With the default owner option the action targets Owner; it finishes at once while the
		// children wait for the delay.
		destruir.OnEnter();
		Assert.True(destruir.Finished);
		EngineHost.Run(0.4f);
		Assert.Equal(1, duenio.transform.childCount);
		EngineHost.Run(0.2f);
		Assert.Equal(0, duenio.transform.childCount);
		// SpecifyGameObject points the action at another object; with no delay its children go
		// within a frame.
		destruir.gameObject = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject };
		destruir.gameObject.GameObject.Value = otro;
		destruir.delay = 0f;
		destruir.OnEnter();
		EngineHost.Frame();
		Assert.Equal(0, otro.transform.childCount);

		AudioClip clip = new AudioClip("stab", 1f);
		iTweenStab stab = new iTweenStab();
		stab.Reset();
		stab.gameObject = new FsmOwnerDefault();
		stab.oneShotClip = new FsmObject { Value = clip };
		stab.volume = 0.5f;
		stab.ramdonPitch = 0.2f;
		stab.delay = 0.3f;
		stab.Owner = duenio;
		// The clip plays after the 0.3 s delay on the owner, at the set volume and a pitch within
		// 1 ± ramdonPitch.
		stab.OnEnter();
		Assert.True(stab.Finished);
		EngineHost.Run(0.25f);
		Assert.Empty(EngineHost.Played);
		EngineHost.Run(0.1f);
		EngineHost.PlayedSound sonido = Assert.Single(EngineHost.Played);
		Assert.Same(clip, sonido.clip);
		Assert.Equal(0.5f, sonido.volume);
		Assert.InRange(sonido.pitch, 0.8f, 1.2f);
		Assert.Same(duenio, sonido.source.gameObject);
	}
}
