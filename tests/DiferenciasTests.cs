/*
 * Tests the spot-the-difference game controller in a built scene. Montar sets up the scene, and
 * Jugar adds starting the game and showing the first target, so most tests begin with taps
 * accepted. The tests act only through public calls, SendMessage and simulated taps or clicks.
 * They then read the events the two state machines recorded, the tiles' positions and frames, the
 * marker pool, the played sounds and the clock's text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DiferenciasTests
{
	JuegoDiferenciasControlador juego;
	PlayMakerFSM maquina, maquinaCrono;
	JuegosCrono crono;
	GameObject acierto, fallo;
	Transform contenedor;
	AudioClip sonidoFallo = new AudioClip("fallo", 0.5f);

	// The scene: camera, posicionador 8x4, tile prefab, target holder, markers, clock and controller.
	void Montar()
	{
		Escena.Nueva();
		// A fixed seed makes the tile shuffle and the target choice come out the same on every
		// run.
		Random.seed = 3;
		GameObject posicionador = new GameObject("Posicionador");
		posicionador.transform.localScale = new Vector3(8, 4, 1);
		GameObject ficha = EngineHost.NewPrefab("Diferencia");
		ficha.AddComponent<BoxCollider>();
		ficha.AddComponent<MeshRenderer>();
		// Ten frames, one per difference number: a tile numbered n shows frame n - 1.
		ficha.AddComponent<PackedSprite>().AddAnim("Diferencias", 10);
		ficha.AddComponent<JuegoDiferencia>();
		// Holds the target tile shown below the grid; Objetivo reads its first child.
		contenedor = new GameObject("ContenedorDiferencia").transform;
		contenedor.position = new Vector3(0, -3.5f, 0);
		acierto = EngineHost.NewPrefab("Acierto");
		// The tags let the tests tell which marker the pool spawned.
		acierto.tag = "Acierto";
		fallo = EngineHost.NewPrefab("Fallo");
		fallo.tag = "Fallo";

		GameObject reloj = new GameObject("Crono");
		reloj.AddComponent<SpriteText>();
		maquinaCrono = reloj.AddComponent<PlayMakerFSM>();
		crono = reloj.AddComponent<JuegosCrono>();

		GameObject go = new GameObject("JuegoDiferencias");
		maquina = go.AddComponent<PlayMakerFSM>();
		// Fields are set before Awake, so the controller finds its prefabs, clock and holders when
		// it wakes.
		juego = Escena.Script<JuegoDiferenciasControlador>(go, j =>
		{
			j.diferenciaPrefab = ficha;
			j.prefabAcierto = acierto;
			j.prefabFallo = fallo;
			j.crono = crono;
			j.posicionador = posicionador.transform;
			j.contenedorDiferencia = contenedor;
			j.sonidoFallo = sonidoFallo;
		});
		// One frame so every component has been through its first update before a test calls in.
		EngineHost.Frame();
	}

	List<JuegoDiferencia> Fichas()
	{
		List<JuegoDiferencia> fichas = new List<JuegoDiferencia>();
		// Tiles come in child order, which the row and column assertions below rely on.
		foreach (Transform t in juego.transform) fichas.Add(t.GetComponent<JuegoDiferencia>());
		return fichas;
	}

	JuegoDiferencia Objetivo() { return contenedor.GetChild(0).GetComponent<JuegoDiferencia>(); }

	/// <summary>
	/// First throws if no tile has the number, so a missing number fails the test at once.
	/// </summary>
	JuegoDiferencia Con(int numero) { return Fichas().First(f => f.numeroDiferencia == numero); }

	// Game started and the first target shown, taps accepted.
	void Jugar()
	{
		Montar();
		juego.comenzarJuego();
		EngineHost.Run(1.1f);
		// The test sends this itself, as the state machine would, to bring up a target.
		juego.gameObject.SendMessage("nuevaDiferencia");
		// After 0.8 s taps count; one at 0.2 s is still ignored, while one at 0.7 s is not.
		EngineHost.Run(0.8f);
	}

	[Fact]
	public void ComenzarJuegoPoneLasFichasEnFilasConNumerosDistintos()
	{
		Montar();
		juego.comenzarJuego();
		EngineHost.Run(0.9f);
		Assert.Empty(maquina.sentEvents);
		EngineHost.Run(0.2f);
		// The start event arrives between 0.9 and 1.1 s after comenzarJuego.
		Assert.Equal(new[] { "Juego Comenzado" }, maquina.sentEvents);
		List<JuegoDiferencia> fichas = Fichas();
		Assert.Equal(Enumerable.Range(1, 10), fichas.Select(f => f.numeroDiferencia).OrderBy(n => n));
		// Two rows of five tiles, 2 units apart, spanning the posicionador's 8-unit width from -4
		// to 4; the first row is at y 2 and the second at y 0.
		Assert.Equal(new[] { -4f, -2f, 0f, 2f, 4f, -4f, -2f, 0f, 2f, 4f }, fichas.Select(f => f.transform.position.x));
		Assert.Equal(new[] { 2f, 2f, 2f, 2f, 2f, 0f, 0f, 0f, 0f, 0f }, fichas.Select(f => f.transform.position.y));
		Assert.All(fichas, f => Assert.True(f.renderer.enabled && f.GetComponent<PackedSprite>().CurrentFrame == f.numeroDiferencia - 1));
	}

	[Fact]
	public void ElObjetivoApareceYUnAciertoLoCelebra()
	{
		Montar();
		juego.comenzarJuego();
		EngineHost.Run(1.1f);
		juego.gameObject.SendMessage("nuevaDiferencia");
		EngineHost.Run(0.2f);
		JuegoDiferencia objetivo = Objetivo(), buena = Con(objetivo.numeroDiferencia);
		Assert.True(objetivo.renderer.enabled);
		Assert.Equal(objetivo.numeroDiferencia - 1, objetivo.GetComponent<PackedSprite>().CurrentFrame);
		Escena.Tocar(buena);
		// A tap 0.2 s after the target appears adds nothing.
		Assert.Equal(new[] { "Juego Comenzado" }, maquina.sentEvents);

		EngineHost.Run(0.5f);
		Escena.Tocar(buena);
		Assert.Equal("Correcta Diferencia", maquina.sentEvents.Last());
		Transform aviso = PoolManager.Pools["AciertosFallos"].Spawned.Single();
		Assert.Equal("Acierto", aviso.tag);
		Assert.Equal(buena.transform.position, aviso.position);
		EngineHost.Run(0.2f);
		// A scale other than one shows the hit tile's celebration is running.
		Assert.NotEqual(Vector3.one, buena.transform.localScale);
		// Input stays off until the next target.
		Escena.Tocar(Con(objetivo.numeroDiferencia % 10 + 1));
		Assert.Equal(2, maquina.sentEvents.Count);
		// That ignored tap plays no miss sound either.
		Assert.Empty(EngineHost.Played);
	}

	[Fact]
	public void UnFalloSumaCincoSegundosYSuAvisoVuelveAlPool()
	{
		Jugar();
		crono.ActivarCrono();
		EngineHost.Run(2f);
		JuegoDiferencia mala = Con(Objetivo().numeroDiferencia % 10 + 1);
		// A finger that the platform also reports as a click counts once.
		Vector2 punto = DemoMemoria.EnPantalla(mala);
		// The same point arrives as a touch and as a mouse press in one frame.
		EngineHost.SetTouches(new Touch(0, punto, TouchPhase.Began));
		EngineHost.PressMouse(punto);
		EngineHost.Frame();
		EngineHost.ReleaseMouse(punto);
		EngineHost.Run(0.1f);
		// 2 s on the clock, plus 0.1 s, plus the 5 s penalty, is 7.1 s, shown as 00:07.
		Assert.Equal("[#FFFFFFFF]M[#FFFFFFEE]00:07", crono.GetComponent<SpriteText>().Text);
		Assert.Equal(sonidoFallo, EngineHost.Played.Single().clip);
		Transform aviso = PoolManager.Pools["AciertosFallos"].Spawned.Single();
		Assert.Equal("Fallo", aviso.tag);
		Assert.Equal(mala.transform.position, aviso.position);
		EngineHost.Run(0.8f);
		// The marker is still showing 0.8 s after the miss.
		Assert.True(aviso.gameObject.activeSelf && aviso.localScale.x > 0f);
		EngineHost.Run(0.3f);
		// By 1.1 s it has shrunk to zero and gone back to the pool.
		Assert.Equal(Vector3.zero, aviso.localScale);
		Assert.Equal(new[] { aviso }, PoolManager.Pools["AciertosFallos"].Despawned);
		Assert.False(aviso.gameObject.activeSelf);
		// A miss sends no event to the controller's machine.
		Assert.Single(maquina.sentEvents);
	}

	[Fact]
	public void LaSiguienteDiferenciaCambiaLasFichasDeSitio()
	{
		Jugar();
		int primera = Objetivo().numeroDiferencia;
		Escena.Tocar(Con(primera));
		EngineHost.Run(1.5f);
		Dictionary<JuegoDiferencia, Vector3> antes = Fichas().ToDictionary(f => f, f => f.transform.position);
		juego.gameObject.SendMessage("nuevaDiferencia");
		EngineHost.Run(3.5f);
		// Every tile moves.
		Assert.All(antes, p => Assert.NotEqual(p.Value, p.Key.transform.position));
		// The set of occupied positions stays the same, so the tiles only swap slots.
		Assert.Equal(antes.Values.OrderBy(v => v.x).ThenBy(v => v.y), antes.Keys.Select(f => f.transform.position).OrderBy(v => v.x).ThenBy(v => v.y));
		JuegoDiferencia objetivo = Objetivo();
		Assert.NotEqual(primera, objetivo.numeroDiferencia);
		Assert.True(objetivo.renderer.enabled && objetivo.transform.localScale == Vector3.one);
		Escena.Tocar(Con(objetivo.numeroDiferencia));
		Assert.Equal(2, maquina.sentEvents.Count(e => e == "Correcta Diferencia"));
	}

	[Fact]
	public void TerminarJuegoDestruyeLasFichasYFinalizarLoAvisa()
	{
		Jugar();
		List<JuegoDiferencia> fichas = Fichas();
		fichas.Add(Objetivo());
		juego.terminarJuego();
		EngineHost.Run(1.2f);
		// Destroyed objects compare equal to null under Unity's overloaded ==.
		Assert.All(fichas, f => Assert.True(f == null));
		juego.finalizarJuego();
		Assert.Equal("Terminar Juego", maquina.sentEvents.Last());
	}

	[Fact]
	public void ElCronoCuentaMinutosYSegundos()
	{
		Montar();
		crono.ActivarCrono();
		EngineHost.Run(65f);
		// 65 s is shown as one minute and five seconds.
		Assert.Equal("[#FFFFFFFF]M[#FFFFFFEE]01:05", crono.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void SoloUnTiempoMejorBateElRecord()
	{
		Montar();
		// The global that keeps the best time, in whole seconds.
		FsmInt record = PlayMakerGlobals.Instance.Variables.GetFsmInt("recordActual");
		// No record yet, a slower time, a faster one.
		foreach (float segundos in new[] { 70.5f, 80f, 60.5f })
		{
			crono.ActivarCrono();
			EngineHost.Run(segundos);
			crono.ComprobarRecord();
		}
		// The 60.5 s run is stored as 60.
		Assert.Equal(60, record.Value);
		Assert.Equal(new[] { "Record Superado", "Record No Superado", "Record Superado" }, maquinaCrono.sentEvents);
	}
}
