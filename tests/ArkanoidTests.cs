using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArkanoidTests
{
	JuegoArkanoidControlador controlador;
	JuegoArkanoidPelota pelota;
	PlayMakerFSM maquina;
	GameObject pala, suelo;

	// The scene: the controller (with its state machine) before the ball, whose Awake looks it up; a
	// 2-wide paddle, the floor, the ball under a parent, and 4 bricks in 2 rows over a 6x1 posicionador.
	public ArkanoidTests()
	{
		Escena.Nueva();
		GameObject caja = EngineHost.NewPrefab("Caja");
		caja.AddComponent<BoxCollider>();
		caja.AddComponent<PackedSprite>().AddAnim("Piezas", 5);
		caja.AddComponent<JuegoArkanoidCaja>();
		GameObject posicionador = new GameObject("Posicionador");
		posicionador.transform.position = new Vector3(0, 3, 0);
		posicionador.transform.localScale = new Vector3(6, 1, 1);
		GameObject juego = new GameObject("JuegoArkanoid");
		maquina = juego.AddComponent<PlayMakerFSM>();
		controlador = Escena.Script<JuegoArkanoidControlador>(juego, c =>
		{
			c.cajaPrefab = caja;
			c.posicionador = posicionador.transform;
			c.numCajas = 4;
			c.numFilas = 2;
		});
		pala = Cubo("Pala", new Vector3(1, -4, 0), new Vector3(2, 0.5f, 1));
		pala.AddComponent<Rigidbody>();
		suelo = Cubo("Suelo", new Vector3(0, -5, 0), new Vector3(14, 0.5f, 1));
		GameObject bola = Cubo("Bola", Vector3.zero, new Vector3(0.3f, 0.3f, 1));
		bola.transform.parent = new GameObject("Bolas").transform;
		bola.AddComponent<Rigidbody>();
		bola.AddComponent<PackedSprite>();
		pelota = Escena.Script<JuegoArkanoidPelota>(bola, p => { p.palaTocadora = pala; p.cajaTipo = caja; });
		controlador.pelota = pelota;
	}

	static GameObject Cubo(string nombre, Vector3 posicion, Vector3 escala)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = nombre;
		go.transform.position = posicion;
		go.transform.localScale = escala;
		return go;
	}

	// What the physics engine sends the ball when it touches (or leaves) another collider at a point.
	void Choque(string mensaje, GameObject otro, Vector3 punto)
	{
		pelota.SendMessage(mensaje, new Collision(otro.collider, new ContactPoint(punto, Vector3.up, pelota.collider, otro.collider)));
	}

	List<JuegoArkanoidCaja> Cajas()
	{
		return controlador.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<JuegoArkanoidCaja>()).ToList();
	}

	void Comenzar()
	{
		controlador.comenzarJuego();
		EngineHost.Run(0.7f);
	}

	[Fact]
	public void ComenzarJuegoColocaLasCajasYLanzaLaBola()
	{
		controlador.comenzarJuego();
		Assert.Equal(EEstadoJuego.ApareciendoBola, controlador.estadoJuego);
		List<JuegoArkanoidCaja> cajas = Cajas();
		Assert.Equal(4, PoolManager.Pools["Arkanoid"].Spawned.Count);
		Assert.Equal(new[] { new Vector3(-3, 3.5f, 0), new Vector3(3, 3.5f, 0), new Vector3(-3, 2.5f, 0), new Vector3(3, 2.5f, 0) },
			cajas.Select(c => c.transform.position));
		Assert.Equal(new[] { 0, 1, 2, 3 }, cajas.Select(c => c.GetComponent<PackedSprite>().CurrentFrame));

		// Level 1: 7 + 0.2, launched along (1, 2) once the ball has scaled in.
		EngineHost.Run(0.7f);
		Assert.Equal(EEstadoJuego.Jugando, controlador.estadoJuego);
		Vector3 v = pelota.rigidbody.velocity;
		Assert.Equal(7.2f, v.magnitude, 3);
		Assert.Equal(0.5f, v.x / v.y, 3);
	}

	[Fact]
	public void LaPalaDesviaLaBolaSegunDondeLaToca()
	{
		Comenzar();
		float y = pelota.rigidbody.velocity.y;
		// 0.25 paddle-widths right of centre: x = 8 * 2 * 0.25 = 4, then back to speed 7.2.
		Choque("OnCollisionExit", pala, new Vector3(1.5f, -3.75f, 0));
		Vector3 esperada = new Vector3(4, y, 0).normalized * 7.2f;
		Assert.Equal(esperada.x, pelota.rigidbody.velocity.x, 3);
		Assert.Equal(esperada.y, pelota.rigidbody.velocity.y, 3);
		Assert.Equal(new[] { "Pala Tocada" }, maquina.sentEvents);
	}

	[Fact]
	public void LaCajaTocadaDesapareceYVuelveAlPool()
	{
		Comenzar();
		JuegoArkanoidCaja caja = Cajas()[0];
		Choque("OnCollisionExit", caja.gameObject, caja.transform.position);
		Assert.False(caja.collider.enabled);
		EngineHost.Run(1.1f);
		Assert.False(caja.gameObject.activeSelf);
		Assert.Same(PoolManager.Pools["Arkanoid"].group, caja.transform.parent);
		Assert.Equal(new[] { caja.transform }, PoolManager.Pools["Arkanoid"].Despawned);
		Assert.Empty(maquina.sentEvents);
	}

	[Fact]
	public void LaUltimaCajaPasaDeNivelUnaVezYColocaElSiguiente()
	{
		Comenzar();
		List<JuegoArkanoidCaja> nivel1 = Cajas();
		foreach (JuegoArkanoidCaja caja in nivel1)
		{
			Assert.Empty(maquina.sentEvents);
			Choque("OnCollisionExit", caja.gameObject, caja.transform.position);
		}
		// The last brick touched again still counts once.
		Choque("OnCollisionExit", nivel1[3].gameObject, nivel1[3].transform.position);
		Assert.Equal(new[] { "Nivel Superado" }, maquina.sentEvents);
		EngineHost.Run(1.1f);
		// Level 2 shifts each position's frame by one.
		List<JuegoArkanoidCaja> nivel2 = Cajas();
		Assert.Equal(new[] { 1, 2, 3, 4 }, nivel2.OrderBy(c => -c.transform.position.y * 10 + c.transform.position.x).Select(c => c.GetComponent<PackedSprite>().CurrentFrame));
		Assert.All(nivel2, c => Assert.True(c.collider.enabled));
		Assert.Equal(4, PoolManager.Pools["Arkanoid"].Spawned.Count);
	}

	[Fact]
	public void ElSueloPierdeLaBolaYLaNuevaVuelveASalir()
	{
		Comenzar();
		Choque("OnCollisionEnter", suelo, new Vector3(0, -4.75f, 0));
		Assert.Equal(new[] { "Bola Perdida" }, maquina.sentEvents);
		Choque("OnCollisionExit", suelo, new Vector3(0, -4.75f, 0));
		Assert.Equal(Vector3.zero, pelota.rigidbody.velocity);

		// The state machine asks for a new ball at level 2: 7 + 0.4, alive again.
		pelota.nuevaPelota(2);
		EngineHost.Run(0.7f);
		Assert.Equal(7.4f, pelota.rigidbody.velocity.magnitude, 3);
		Assert.Equal(EEstadoJuego.Jugando, controlador.estadoJuego);
	}

	[Fact]
	public void LaPalaSigueAlRatonYAlDedoMientrasSeJuega()
	{
		// Still before the game; then 3/4 across the screen is x = 6.67 / 2 in the world.
		EngineHost.PressMouse(new Vector2(768, 100));
		EngineHost.Frame();
		Assert.Equal(1f, pala.transform.position.x);
		Comenzar();
		Assert.Equal(3.333f, pala.transform.position.x, 3);
		EngineHost.SetTouches(new Touch(0, new Vector2(256, 100), TouchPhase.Moved));
		EngineHost.Frame();
		Assert.Equal(-3.333f, pala.transform.position.x, 3);
		Assert.Equal(-4f, pala.transform.position.y);
	}

	[Fact]
	public void LaBolaLanzadaConLaPalaEnMovimientoSaleAlOtroLado()
	{
		controlador.comenzarJuego();
		EngineHost.PressMouse(new Vector2(512, 100));
		for (int i = 0; i < 42; i++)
		{
			EngineHost.MoveMouse(new Vector2(512 - 4 * i, 100));
			EngineHost.Frame();
		}
		Assert.Equal(EEstadoJuego.Jugando, controlador.estadoJuego);
		Vector3 v = pelota.rigidbody.velocity;
		Assert.Equal(-0.5f, v.x / v.y, 3);
	}

	[Fact]
	public void FinalizarJuegoRetiraLasCajasYTermina()
	{
		Comenzar();
		// Right after a level is cleared: the next level's bricks are the ones sent away.
		foreach (JuegoArkanoidCaja caja in Cajas()) Choque("OnCollisionExit", caja.gameObject, caja.transform.position);
		controlador.finalizarJuego();
		// A brick on its way out that the ball still touches is not counted again.
		JuegoArkanoidCaja saliente = Cajas()[0];
		Choque("OnCollisionExit", saliente.gameObject, saliente.transform.position);
		Assert.Equal(new[] { "Nivel Superado", "Terminar Juego" }, maquina.sentEvents);
		EngineHost.Run(1.2f);
		Assert.Empty(PoolManager.Pools["Arkanoid"].Spawned);
		Assert.Equal(8, PoolManager.Pools["Arkanoid"].Despawned.Count);
		EngineHost.PressMouse(new Vector2(768, 100));
		EngineHost.Frame();
		Assert.Equal(1f, pala.transform.position.x);
	}
}
