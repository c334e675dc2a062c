/*
 * Tests a Simon board that the constructor builds: four coloured boxes under a BoardControl,
 * started and run 0.1 s into its demo. Mostrada finds the lit box by comparing each material
 * colour with the box's own colour. Dedo sends a began touch at a box's screen point. The tests
 * check FSM events, box colours, how often the demo clip plays and the board's shake.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SimonTests
{
	/// <summary>
	/// Each box's own colour, by index; Mostrada and the final checks compare material colours
	/// against these.
	/// </summary>
	static readonly Color[] colores = { Color.red, Color.green, new Color(1, 1, 0), Color.magenta };
	readonly AudioClip demo = new AudioClip("demo", 0.3f);
	readonly BoxControl[] cajas = new BoxControl[4];
	readonly BoardControl tablero;
	readonly PlayMakerFSM maquina;

	// A board of four coloured boxes; the game starts and its one-step demo is under way.
	public SimonTests()
	{
		Escena.Nueva();
		// Fixed seed, so the demo's random choice of box repeats on every run.
		Random.seed = 1;
		BoardControl.wait = true;
		GameObject go = new GameObject("Board");
		// The board stays inactive while components and fields are wired, so its scripts are not
		// activated until every box exists.
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		maquina = go.AddComponent<PlayMakerFSM>();
		tablero = go.AddComponent<BoardControl>();
		tablero.m_controlador = maquina;
		tablero.demoSound = demo;
		for (int i = 0; i < 4; i++)
		{
			GameObject caja = GameObject.CreatePrimitive(PrimitiveType.Cube);
			caja.transform.parent = go.transform;
			// Boxes sit at x = -3, -1, 1 and 3.
			caja.transform.position = new Vector3(i * 2 - 3, 0, 0);
			caja.renderer.material.color = colores[i];
			cajas[i] = caja.AddComponent<BoxControl>();
		}
		go.SetActive(true);
		tablero.comenzarJuego();
		EngineHost.Run(0.1f);
	}

	// The one box lit by the demo.
	int Mostrada() { return Enumerable.Range(0, 4).Single(i => cajas[i].renderer.material.color != colores[i]); }

	/// <summary>
	/// Goes through touch input rather than Escena.Tocar, then runs one frame with that touch set.
	/// </summary>
	static void Dedo(Component c)
	{
		EngineHost.SetTouches(new Touch(0, DemoMemoria.EnPantalla(c), TouchPhase.Began));
		EngineHost.Frame();
	}

	[Fact]
	public void UnToqueDuranteLaDemoNoCuentaYElAciertoPasaAlNivelSiguiente()
	{
		int m = Mostrada();
		// A touch during the demo sends no event, whether it comes as a touch or as Escena.Tocar.
		// After 0.5 s the lit box is back to its own colour, and a touch on it counts as a hit.
		Dedo(cajas[m]);
		Escena.Tocar(cajas[m]);
		Assert.Empty(maquina.sentEvents);
		EngineHost.Run(0.5f);
		Assert.Equal(colores[m], cajas[m].renderer.material.color);

		Dedo(cajas[m]);
		Assert.Equal(new[] { "Acierto Simon" }, maquina.sentEvents);
		// By this point the demo clip has played three times in all.
		EngineHost.Run(2.5f);
		Assert.Equal(3, EngineHost.Played.Count(p => p.clip == demo));
	}

	[Fact]
	public void UnToqueEnOtraCajaEsErrorSacudeElTableroYNoHayNivelNuevo()
	{
		int m = Mostrada();
		EngineHost.Run(0.5f);
		// (m + 1) % 4 wraps 3 to 0, so this is always a box other than the lit one.
		Escena.Tocar(cajas[(m + 1) % 4]);
		Assert.Equal(new[] { "Error Simon" }, maquina.sentEvents);
		EngineHost.Run(0.2f);
		// Mid-shake, the board has moved off z = 0.
		Assert.NotEqual(0f, tablero.transform.position.z);

		// After the shake and the final flash the board is still and each box has its own colour.
		EngineHost.Run(3.5f);
		Assert.Equal(new[] { "Error Simon" }, maquina.sentEvents);
		Assert.Equal(1, EngineHost.Played.Count(p => p.clip == demo));
		Assert.Equal(0f, tablero.transform.position.z);
		for (int i = 0; i < 4; i++) Assert.Equal(colores[i], cajas[i].renderer.material.color);
	}

	[Fact]
	public void FinJuegoApagaLaCajaEncendidaYTermina()
	{
		int m = Mostrada();
		// Ending during the demo sends Terminar Juego and restores the lit box's colour within 0.1
		// s.
		tablero.finJuego();
		Assert.Equal(new[] { "Terminar Juego" }, maquina.sentEvents);
		EngineHost.Run(0.1f);
		Assert.Equal(colores[m], cajas[m].renderer.material.color);
	}
}
