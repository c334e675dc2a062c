/*
 * Tests a ball-tapping game. Montar resets static flags and the seed, then builds a camera
 * carrying the controller and its FSM, a floor, a positioner, and red and blue ball prefabs from
 * Bola. Poner drops a ball under the controller at a chosen spot. The tests tap balls, drive time,
 * and check events, the Puntuacion Actual score, spawn delays, the killer trigger, pause, game
 * end, winLost's clock, collision sound volumes and the lives counter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TocaBolasTests
{
	/// <summary>
	/// Montar sets these again for each test, and the helpers read them instead of taking
	/// parameters.
	/// </summary>
	static JuegoTocaBolasControlador juego;
	static PlayMakerFSM maquina;
	static GameObject rojo, azul;

	static int Puntos
	{
		get { return PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value; }
		set { PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value = value; }
	}

	// The scene: the camera carries the controller, its sound and state machine; floor, positioner, red and blue balls.
	static void Montar(float delay = 1000f)
	{
		// Static state outlives each test, so the counter and the killer and volume flags are
		// reset here; the clock test shows the loss path flips the last two. The default delay of
		// 1000 s keeps spawned balls out of tests that place their own.
		JuegoTocaBolasControlador.destroyed = 0;
		killer.enable = true;
		ballsound.volumeUp = false;
		Random.seed = 3;
		GameObject camara = Escena.Nueva().gameObject;
		camara.AddComponent<AudioSource>();
		maquina = camara.AddComponent<PlayMakerFSM>();
		GameObject suelo = GameObject.CreatePrimitive(PrimitiveType.Cube);
		suelo.name = "Suelo";
		suelo.transform.position = new Vector3(0, -3, 0);
		suelo.transform.localScale = new Vector3(8, 0.5f, 1);
		GameObject posicionador = new GameObject("Posicionador");
		posicionador.transform.position = new Vector3(0, 4, 0);
		// The positioner sits at y = 4 and is 6 wide, so spawned balls appear at y = 4 with x
		// between -3 and 3.
		posicionador.transform.localScale = new Vector3(6, 1, 1);
		rojo = Bola("Rojo");
		azul = Bola("Azul");
		juego = Escena.Script<JuegoTocaBolasControlador>(camara, j =>
		{
			j.paredSuelo = suelo.transform;
			j.posicionador = posicionador.transform;
			j.arrayBolas = new[] { rojo.transform, azul.transform };
			j.delayEntreBolas = delay;
			j.m_controlador = maquina;
			j.crackSound = new AudioClip("Crack", 0.3f);
			j.toqueBien = new AudioClip("Bien", 0.3f);
		});
		EngineHost.Frame();
	}

	static GameObject Bola(string color)
	{
		GameObject b = EngineHost.NewPrefab("Bola" + color);
		b.tag = color;
		b.transform.localScale = Vector3.one * 0.4f;
		b.AddComponent<BoxCollider>();
		b.AddComponent<MeshRenderer>();
		b.AddComponent<Rigidbody>();
		b.AddComponent<AudioSource>();
		chack c = b.AddComponent<chack>();
		c.enabled = false;
		c.particle = EngineHost.NewPrefab("Chispa");
		ballsound s = b.AddComponent<ballsound>();
		s.collisionSound = new AudioClip("Golpe", 0.1f);
		s.collisionPared = new AudioClip("Pared", 0.1f);
		b.AddComponent<zlock>();
		return b;
	}

	// A ball where the physics let it come to rest.
	static GameObject Poner(GameObject prefab, float x, float y)
	{
		GameObject b = (GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
		b.transform.parent = juego.transform;
		b.name = "Bola";
		return b;
	}

	static Transform[] Bolas() { return juego.transform.Cast<Transform>().ToArray(); }

	[Fact]
	public void ComenzarJuegoMuestraElSueloYSacaUnaBolaCadaDelay()
	{
		Montar(0.25f);
		// Before comenzarJuego a second passes with no ball and the floor hidden. After it, a 0.25
		// s delay over 1 s in 0.125 s steps yields four balls.
		EngineHost.Run(1f, 0.125f);
		Assert.Empty(Bolas());
		Assert.False(juego.paredSuelo.renderer.enabled);
		juego.comenzarJuego();
		Assert.True(juego.paredSuelo.renderer.enabled && juego.paredSuelo.collider.enabled);
		EngineHost.Run(1f, 0.125f);
		Assert.Equal(4, Bolas().Length);
		Assert.All(Bolas(), b => { Assert.Equal("Bola", b.name); Assert.Equal(4f, b.position.y, 3); Assert.InRange(b.position.x, -3f, 3f); });
	}

	[Fact]
	public void TocarTresBolasIgualesQueSeTocanLasExplotaYSuma45()
	{
		Montar();
		juego.comenzarJuego();
		// a, b and c are about 0.4 apart, the balls' width, so all three touch. The blue ball at
		// 0.8 touches b but has another colour, and the red at 2 is apart. The score goes from 100
		// to 145.
		GameObject a = Poner(rojo, 0, 0), b = Poner(rojo, 0.4f, 0), c = Poner(rojo, 0.2f, 0.34f);
		GameObject azulAlLado = Poner(azul, 0.8f, 0), rojoLejos = Poner(rojo, 2, 0);
		Puntos = 100;
		Escena.Tocar(a.transform);
		Assert.Equal(new[] { "Tocada Correcta" }, maquina.sentEvents);
		Assert.True(a == null && b == null && c == null);
		Assert.True(azulAlLado != null && rojoLejos != null);
		juego.actualizarPuntuacion();
		Assert.Equal(145, Puntos);
	}

	[Fact]
	public void TocarUnaBolaSolaEsErroneaYRestaDiezSinBajarDeCero()
	{
		Montar();
		juego.comenzarJuego();
		GameObject sola = Poner(azul, 0, 0);
		Poner(rojo, 0.4f, 0);
		// 15 drops by 10 to 5, and a second update stops at 0 rather than -5.
		Puntos = 15;
		Escena.Tocar(sola.transform);
		Assert.Equal(new[] { "Tocada Erronea" }, maquina.sentEvents);
		Assert.True(sola != null);
		juego.actualizarPuntuacion();
		Assert.Equal(5, Puntos);
		juego.actualizarPuntuacion();
		Assert.Equal(0, Puntos);
	}

	[Fact]
	public void LasLineasDelNivelSubenElTonoYMandanNivelSuperado()
	{
		Montar();
		// With two lines per level, two correct taps are followed by Nivel Superado within 0.3 s,
		// and the Bien clip's pitch goes 0.8 then 1.15.
		juego.numLineasPorLevel = 2;
		juego.comenzarJuego();
		for (int i = 0; i < 2; i++)
		{
			GameObject a = Poner(rojo, 2 * i, 0);
			Poner(rojo, 2 * i + 0.4f, 0);
			Poner(rojo, 2 * i + 0.2f, 0.34f);
			Escena.Tocar(a.transform);
			juego.actualizarPuntuacion();
		}
		Assert.DoesNotContain("Nivel Superado", maquina.sentEvents);
		EngineHost.Run(0.3f);
		Assert.Equal(new[] { "Tocada Correcta", "Tocada Correcta", "Nivel Superado" }, maquina.sentEvents);
		Assert.Equal(new[] { 0.8f, 1.15f }, EngineHost.Played.Where(p => p.clip.name == "Bien").Select(p => p.pitch));
	}

	[Fact]
	public void NivelSiguienteAcortaElDelaySinBajarDelMinimo()
	{
		Montar();
		// From level 4 the delay becomes 0.5; from 20 it is held at 0.2.
		PlayMakerGlobals.Instance.Variables.GetFsmInt("nivelActual").Value = 4;
		juego.nivelSiguiente();
		Assert.Equal(0.5f, juego.delayEntreBolas, 4);
		PlayMakerGlobals.Instance.Variables.GetFsmInt("nivelActual").Value = 20;
		juego.nivelSiguiente();
		Assert.Equal(0.2f, juego.delayEntreBolas);
	}

	[Fact]
	public void LaBolaQueEntraEnElKillerSePierde()
	{
		Montar();
		killer k = Escena.Script<killer>(new GameObject("Killer"), x => x.m_controlador = maquina);
		EngineHost.Frame();
		GameObject b = Poner(rojo, 0, -4);
		// The trigger is sent as a message; one frame later the ball is gone and Bola Perdida has
		// been sent.
		k.SendMessage("OnTriggerEnter", b.collider);
		EngineHost.Frame();
		Assert.True(b == null);
		Assert.Equal(new[] { "Bola Perdida" }, maquina.sentEvents);
		// After a lost game the killer lets balls through.
		killer.enable = false;
		b = Poner(rojo, 0, -4);
		k.SendMessage("OnTriggerEnter", b.collider);
		EngineHost.Frame();
		Assert.True(b != null);
		Assert.Single(maquina.sentEvents);
	}

	[Fact]
	public void PausarCongelaLasBolasYElTiempo()
	{
		Montar(0.25f);
		juego.comenzarJuego();
		// Two balls appear in 0.5 s. While paused, a further second adds none and Time.time stays
		// put; once unpaused, 0.25 s adds the third.
		EngineHost.Run(0.5f, 0.125f);
		Assert.Equal(2, Bolas().Length);
		juego.pausar();
		float t = Time.time;
		EngineHost.Run(1f, 0.125f);
		Assert.Equal(2, Bolas().Length);
		Assert.Equal(t, Time.time);
		juego.pausar();
		EngineHost.Run(0.25f, 0.125f);
		Assert.Equal(3, Bolas().Length);
	}

	[Fact]
	public void TerminarJuegoAvisaOcultaElSueloYEncogeLasBolas()
	{
		Montar();
		juego.comenzarJuego();
		GameObject b = Poner(rojo, 0, 0);
		// Ending while paused restores timeScale 1 and disables the floor collider at once. Within
		// 1 s it hides and flattens the floor and removes the balls.
		juego.pausar();
		juego.terminarJuego();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new[] { "Terminar Juego" }, maquina.sentEvents);
		Assert.False(juego.paredSuelo.collider.enabled);
		EngineHost.Run(1f);
		Assert.False(juego.paredSuelo.renderer.enabled);
		Assert.Equal(0f, juego.paredSuelo.localScale.x);
		Assert.True(b == null);
		Assert.Empty(Bolas());
	}

	static winLost Reloj(string puntos)
	{
		Montar();
		juego.comenzarJuego();
		GameObject marcador = new GameObject("Puntos"), texto = new GameObject("Texto"), chispa = EngineHost.NewPrefab("Chispa");
		marcador.AddComponent<GUIText>().text = puntos;
		texto.AddComponent<GUIText>().enabled = false;
		chispa.AddComponent<ParticleAnimator>();
		GameObject reloj = new GameObject("Reloj");
		reloj.AddComponent<GUIText>();
		// winLost reads the score from marcador's text, and its own GUIText on Reloj shows the
		// time left.
		return Escena.Script<winLost>(reloj, w => { w.scores = marcador.guiText; w.winText = texto.guiText; w.container = juego.gameObject; w.particle = chispa; });
	}

	[Fact]
	public void AlAcabarLosTresMinutosGanaConSieteMilYSiNoPierde()
	{
		winLost w = Reloj("7000");
		GameObject a = Poner(rojo, 0, 0), b = Poner(azul, 1, 0);
		a.renderer.material.color = Color.red;
		// 12.75 s into a 180 s count the clock reads 168. At 180 s with 7000 points it reads 0,
		// the win text shows and the controller is disabled.
		EngineHost.Run(12.75f, 0.25f);
		Assert.Equal("168", w.guiText.text);
		Assert.False(w.winText.enabled);
		EngineHost.Run(180f - 12.75f, 0.25f);
		Assert.Equal("0", w.guiText.text);
		Assert.True(w.winText.enabled && !juego.enabled);
		// The red ball goes at once with a spark whose fifth colour is its own; the blue one goes
		// 1.5 s later.
		Assert.True(a == null && b != null);
		Assert.Equal(Color.red, GameObject.Find("Chispa(Clone)").GetComponent<ParticleAnimator>().colorAnimation[4]);
		EngineHost.Run(1.5f, 0.25f);
		Assert.True(b == null);

		// 6999 is one short of 7000. The loss text shows, the controller is off and the ball
		// stays, with zlock disabled, killer.enable off and ballsound.volumeUp on.
		w = Reloj("6999");
		a = Poner(rojo, 0, 0);
		EngineHost.Run(180f, 0.25f);
		Assert.Equal("You lost! You haven't collected 7000", w.winText.text);
		Assert.True(w.winText.enabled && !juego.enabled && a != null);
		Assert.False(a.GetComponent<zlock>().enabled || killer.enable);
		Assert.True(ballsound.volumeUp);
	}

	[Fact]
	public void CadaGolpeRepetidoDeUnaBolaSuenaMasFlojo()
	{
		Montar();
		GameObject a = Poner(rojo, 0, 0), b = Poner(rojo, 1, 0);
		EngineHost.Frame();
		// The second hit comes while the first sound plays; the fifth is past the third sound.
		Collider[] golpes = { b.collider, b.collider, juego.paredSuelo.collider, juego.paredSuelo.collider, juego.paredSuelo.collider };
		for (int i = 0; i < golpes.Length; i++)
		{
			a.SendMessage("OnCollisionEnter", new Collision(golpes[i]));
			// There is no wait after the first hit, so the second lands while the first sound
			// plays; later hits are 0.2 s apart.
			if (i > 0) EngineHost.Run(0.2f);
		}
		// With volumeUp set, the next hit is back at 0.7. Six hits produce four sounds.
		ballsound.volumeUp = true;
		a.SendMessage("OnCollisionEnter", new Collision(b.collider));
		var sonidos = EngineHost.Played.Where(p => p.source == a.audio);
		Assert.Equal(new[] { 0.7f, 0.4f, 0.2f, 0.7f }, sonidos.Select(p => p.volume));
		Assert.Equal(new[] { "Golpe", "Pared", "Pared", "Golpe" }, sonidos.Select(p => p.clip.name));
	}

	[Fact]
	public void LasVidasSeNumeranTrasLaActualYAlAcabarTerminanSinCrearMas()
	{
		EngineHost.Reset();
		GameObject vida = EngineHost.NewPrefab("Vida");
		vida.AddComponent<PlayMakerFSM>();
		GameObject go = new GameObject("Vidas");
		go.AddComponent<PlayMakerFSM>();
		JuegosContadorVidas contador = go.AddComponent<JuegosContadorVidas>();
		contador.bolaVidasPrefab = vida;
		EngineHost.Frame();
		// With Vida Actual at 2, the three lives are numbered 3, 4 and 5 and start at scale zero.
		PlayMakerGlobals.Instance.Variables.GetFsmInt("Vida Actual").Value = 2;
		contador.crearVidas(3);
		PlayMakerFSM[] vidas = go.transform.Cast<Transform>().Select(t => t.GetComponent<PlayMakerFSM>()).ToArray();
		Assert.Equal(new[] { 3, 4, 5 }, vidas.Select(v => v.FsmVariables.GetFsmInt("mi numero").Value));
		Assert.All(vidas, v => Assert.Equal(Vector3.zero, v.transform.localScale));

		// finJuego sends Terminar Juego to every life. A later crearVidas adds none, so three
		// children remain.
		go.SendMessage("finJuego");
		EngineHost.Run(0.1f);
		Assert.All(vidas, v => Assert.Equal(new[] { "Terminar Juego" }, v.sentEvents));
		contador.crearVidas(3);
		Assert.Equal(3, go.transform.childCount);
	}
}
