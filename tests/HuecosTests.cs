using System.Linq;
using UnityEngine;
using Xunit;

public class HuecosTests
{
	// Heights of the pieces Hueco1..Hueco5; the tallest first is Hueco4, Hueco2, Hueco3, Hueco5, Hueco1.
	static readonly float[] altos = { 0.6f, 1.4f, 1.0f, 1.8f, 0.8f };
	static readonly int[] deMayorAMenor = { 3, 1, 2, 4, 0 };
	// The posicionador at (4.5, 0, -2), 2 x 3: its five places, tallest piece first.
	static readonly Vector3[] sitios = { new Vector3(3.5f, 1, -2), new Vector3(3.5f, -0.25f, -2), new Vector3(5.5f, 1, -2), new Vector3(5.5f, 0, -2), new Vector3(5.5f, -1, -2) };
	static readonly AudioClip acierto = new AudioClip("Acierto", 1), fallo = new AudioClip("Fallo", 1), coger = new AudioClip("Coger", 1);
	static JuegoHuecosControlador juego;
	static PlayMakerFSM maquina;

	// The panel is shown at the controller, at the origin: a hole is where the prefab places its piece.
	static Vector3 Hueco(int i) { return new Vector3(-4 + 1.5f * i, i % 2 == 0 ? 1 : -1, 0); }

	static void Montar()
	{
		Escena.Nueva();
		Random.seed = 1;
		for (int p = 1; p <= 2; p++)
		{
			GameObject panel = EngineHost.NewPrefab("PanelHuecos" + p);
			panel.AddComponent<SpriteRoot>();
			for (int i = 0; i < 5; i++)
			{
				GameObject pieza = new GameObject("Hueco" + (i + 1));
				pieza.transform.parent = panel.transform;
				pieza.transform.localPosition = Hueco(i);
				pieza.AddComponent<BoxCollider>().size = new Vector3(1, altos[i], 0.1f);
				pieza.AddComponent<PackedSprite>();
				pieza.AddComponent<JuegoHuecosHueco>();
			}
			EngineHost.AddResource("Prefabs/Huecos/PanelHuecos" + p, panel);
		}
		GameObject posicionador = new GameObject("Posicionador");
		posicionador.transform.position = new Vector3(4.5f, 0, -2);
		posicionador.transform.localScale = new Vector3(2, 3, 1);
		GameObject go = new GameObject("JuegoHuecos");
		maquina = go.AddComponent<PlayMakerFSM>();
		juego = Escena.Script<JuegoHuecosControlador>(go, j =>
		{
			j.numeroPaneles = 2;
			j.posicionador = posicionador.transform;
			j.sonidoAcierto = acierto;
			j.sonidoFallo = fallo;
			j.sonidoCoger = coger;
			j.sonidoVictoria = new AudioClip("Victoria", 2);
		});
		EngineHost.Frame();
	}

	static Transform Panel() { return juego.transform.Cast<Transform>().FirstOrDefault(t => t.name.StartsWith("PanelHuecos")); }

	static Transform Pieza(int i) { return Panel().Find("Hueco" + (i + 1)); }

	// comenzarJuego, then the first panel and its pieces settled in the posicionador.
	static void Empezar()
	{
		Montar();
		juego.comenzarJuego();
		EngineHost.Run(2.2f + 3f);
	}

	static Vector2 EnPantalla(Vector3 p) { return Camera.main.WorldToScreenPoint(p); }

	// The player presses on the piece, moves the mouse in a straight line to the goal over 20 frames, and releases.
	static void Arrastrar(Transform pieza, Vector3 meta)
	{
		Vector2 inicio = EnPantalla(pieza.position), fin = EnPantalla(meta);
		EngineHost.PressMouse(inicio);
		EngineHost.Frame();
		for (int i = 1; i <= 20; i++)
		{
			EngineHost.MoveMouse(inicio + (fin - inicio) * (i / 20f));
			EngineHost.Frame();
		}
		EngineHost.ReleaseMouse(fin);
		EngineHost.Frame();
	}

	static void Cerca(Vector3 esperado, Vector3 real)
	{
		Assert.True(Vector3.Distance(esperado, real) < 1e-3f, "esperado " + esperado + ", real " + real);
	}

	[Fact]
	public void ElPanelApareceYSusPiezasCrecenJuntoAElDeMayorAMenor()
	{
		Montar();
		juego.comenzarJuego();
		EngineHost.Run(2f);
		Assert.Null(Panel());
		EngineHost.Run(0.2f);
		Assert.NotNull(Panel());
		for (int k = 0; k < 5; k++)
		{
			Cerca(sitios[k], Pieza(deMayorAMenor[k]).position);
			Assert.Equal(Vector3.zero, Pieza(deMayorAMenor[k]).localScale);
		}
		// A piece still growing in cannot be picked up.
		EngineHost.Run(1f);
		Assert.NotEqual(Vector3.zero, Pieza(3).localScale);
		Arrastrar(Pieza(3), Hueco(3));
		Cerca(sitios[0], Pieza(3).position);
		Assert.Empty(EngineHost.Played);
		EngineHost.Run(2f);
		for (int i = 0; i < 5; i++) Cerca(new Vector3(0.6f, 0.6f, 1), Pieza(i).localScale);
	}

	[Fact]
	public void UnaPiezaLlevadaASuHuecoEncajaYSuenaElAcierto()
	{
		Empezar();
		Transform pieza = Pieza(3);
		Arrastrar(pieza, Hueco(3));
		EngineHost.Run(1f);
		Vector3 hueco = Hueco(3);
		hueco.z = juego.zPosFinalHuecos;
		Cerca(hueco, pieza.position);
		Cerca(Vector3.one, pieza.localScale);
		Assert.Equal(new[] { coger, acierto }, EngineHost.Played.Select(s => s.clip));
	}

	[Fact]
	public void UnaPiezaSoltadaLejosVuelveDondeSeCogioYSePuedeVolverACoger()
	{
		Empezar();
		Transform pieza = Pieza(0);
		Vector3 inicio = pieza.position;
		// Released 60 px to the right of its hole, past kDistanciaAcertada = 50.
		Arrastrar(pieza, Camera.main.ScreenToWorldPoint(EnPantalla(Hueco(0)) + new Vector2(60, 0)));
		Assert.True(Vector3.Distance(inicio, pieza.position) > 5);
		EngineHost.Run(1.5f);
		Cerca(inicio, pieza.position);
		Assert.Equal(new[] { coger, fallo }, EngineHost.Played.Select(s => s.clip));
		Arrastrar(pieza, Hueco(0));
		Assert.Equal(acierto, EngineHost.Played.Last().clip);
	}

	[Fact]
	public void ConTodasColocadasSeCompletaElPuzzleYLlegaElSiguientePanel()
	{
		Empezar();
		Transform primero = Panel();
		for (int i = 0; i < 4; i++) Arrastrar(Pieza(i), Hueco(i));
		EngineHost.Run(1.2f);
		Assert.Empty(maquina.sentEvents);
		Arrastrar(Pieza(4), Hueco(4));
		EngineHost.Run(1.2f);
		Assert.Equal(new[] { "Puzzle Completado" }, maquina.sentEvents);
		// The pitch rises as fewer pieces remain.
		Assert.Equal(new[] { 0.75, 0.87, 0.99, 1.11, 1.23 }, EngineHost.Played.Where(s => s.clip == acierto).Select(s => System.Math.Round(s.pitch, 2)));
		EngineHost.Run(3.1f);
		Assert.True(primero == null);
		Assert.NotEqual(primero.name, Panel().name);
		// It slides in from z = 20 over 2 s, its pieces already beside it.
		EngineHost.Run(2f);
		Cerca(sitios[0], Panel().Find("Hueco4").position);
	}

	[Fact]
	public void FinalizarJuegoTerminaYQuitaElPanelMedioSegundoDespues()
	{
		Empezar();
		juego.finalizarJuego();
		Assert.Equal(new[] { "Terminar Juego" }, maquina.sentEvents);
		EngineHost.Run(0.45f);
		Assert.NotNull(Panel());
		EngineHost.Run(0.1f);
		Assert.Null(Panel());
	}
}
