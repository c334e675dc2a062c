/*
 * Tests the smaller scene scripts: fades and level changes, background loading, the start menu,
 * the credits screen, videos, fitting and moving the background, finger trails and small helpers.
 * Each test resets the engine host through Escena.Nueva, builds its own objects and advances
 * simulated time with Run or Frame. It then checks what the host recorded, such as loaded levels,
 * opened links, movies, log lines and a quit request. Cubo makes a unit cube at a point, and Cerca
 * compares vectors within a tolerance because tweened values end near their targets rather than
 * exactly on them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EscenasTests
{
	static GameObject Cubo(string nombre, float x, float y)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = nombre;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Passes when the distance between the vectors is under 0.001, and the failure message prints
	/// both.
	/// </summary>
	static void Cerca(Vector3 a, Vector3 b) { Assert.True((a - b).magnitude < 1e-3f, a + " != " + b); }

	[Fact]
	public void LosCambiosDeEscenaFundenLaTapaYCarganElNivel()
	{
		// AparicionFundido and LoadingScript: fade out and hide; fade in, then load (the first a scene by name, the second the menu).
		foreach (var (tipo, escena) in new[] { (typeof(AparicionFundido), "Juego"), (typeof(LoadingScript), (string)null) })
		{
			Escena.Nueva();
			GameObject tapa = Cubo("Tapa", 0, 0);
			Renderer r = tapa.renderer;
			tapa.AddComponent(tipo);
			EngineHost.Run(0.7f);
			// After 0.7 s the cover is fully clear and its renderer is off.
			Assert.True(r.material.color.a == 0 && !r.enabled);
			if (escena == null) tapa.SendMessage("cambiarMenu"); else tapa.SendMessage("cambiarEscena", escena);
			// A change request turns the renderer back on at once, before the fade-in.
			Assert.True(r.enabled);
			EngineHost.Run(0.35f);
			Assert.Empty(EngineHost.LoadedLevels);
			EngineHost.Run(0.1f);
			Assert.Equal(1f, r.material.color.a);
			// The level loads between 0.35 and 0.45 s after the request, once the alpha reaches 1.
			Assert.Equal(new[] { escena ?? "Menu" }, EngineHost.LoadedLevels);
		}

		// CambiarFondoMenu: clear at once, fades in over 1 s, then loads the menu.
		Escena.Nueva();
		Renderer fondo = Cubo("Splash", 0, 0).renderer;
		fondo.gameObject.AddComponent<CambiarFondoMenu>();
		EngineHost.Frame();
		EngineHost.Frame();
		// After two frames the splash is fully clear.
		Assert.Equal(0f, fondo.material.color.a);
		EngineHost.Run(0.9f);
		Assert.Empty(EngineHost.LoadedLevels);
		EngineHost.Run(0.15f);
		// The menu loads between 0.9 and 1.05 s after the start, once the 1 s fade-in ends.
		Assert.Equal(new[] { "Menu" }, EngineHost.LoadedLevels);

		// dg: a click on its texture sends "Loading" to the menu and removes the button.
		Escena.Nueva();
		Renderer loading = Cubo("Loading", 0, 0).renderer;
		loading.gameObject.AddComponent<LoadingScript>();
		GameObject boton = new GameObject("Boton");
		// The scale sets the texture's size on screen: (200, 200) falls outside it and (30, 30)
		// inside.
		boton.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		boton.AddComponent<GUITexture>();
		boton.AddComponent<dg>();
		// 0.7 s lets the loading cover fade out and hide first.
		EngineHost.Run(0.7f);
		EngineHost.PressMouse(new Vector2(200, 200));
		EngineHost.Frame();
		// A click that misses leaves the button and the hidden cover as they are.
		Assert.True(boton != null && !loading.enabled);
		EngineHost.PressMouse(new Vector2(30, 30));
		EngineHost.Frame();
		// A click on the button destroys it and shows the cover.
		Assert.True(boton == null && loading.enabled);
		EngineHost.Run(0.45f);
		Assert.Equal(new[] { "Menu" }, EngineHost.LoadedLevels);
	}

	[Fact]
	public void LaCargaAbreElJuegoEnSegundoPlano()
	{
		Escena.Nueva();
		CargaJuego carga = new GameObject("Carga").AddComponent<CargaJuego>();
		carga.JuegoACargar = "JuegoSimon";
		carga.ComenzarCarga();
		// In the background: the game's level loads when the frame ends, not at once.
		Assert.Empty(EngineHost.LoadedLevels);
		EngineHost.Frame();
		Assert.Equal(new[] { "JuegoSimon" }, EngineHost.LoadedLevels);
	}

	[Fact]
	public void ElMenuInicialFijaLosFotogramasYTraeElPanel()
	{
		Escena.Nueva();
		UIPanel inicial = new GameObject("Inicial").AddComponent<UIPanel>();
		inicial.gameObject.SetActive(false);
		GameObject menu = new GameObject("Menu");
		ArranqueInicialMenu arranque = menu.AddComponent<ArranqueInicialMenu>();
		arranque.fpsObjetivo = 60;
		arranque.panelInicial = inicial;
		arranque.panelControlador = menu.AddComponent<UIPanelManager>();
		EngineHost.Frame();
		Assert.Equal(60, Application.targetFrameRate);
		// The frame rate is applied and logged within the first frame.
		Assert.Contains("Application.targetFrameRate = 60", EngineHost.Log);
		arranque.mostrarMenu();
		Assert.Same(inicial, arranque.panelControlador.CurrentPanel);
		// mostrarMenu makes the panel the manager's current one and activates it.
		Assert.True(inicial.gameObject.activeSelf);
	}

	[Fact]
	public void LosCreditosColocanLasCajasYAbrenLosEnlacesTrasUnSegundo()
	{
		Escena.Nueva();
		// The icons and the box prefab share this named layer.
		int capa = LayerMask.NameToLayer("Botadores");
		string[] nombres = { "IconoPlay", "IconoAmazon", "IconoStore", "IconoFacebook", "IconoBelreFen" };
		// The icons sit at x = -4, -2, 0, 2, 4 and y = 3.
		GameObject[] iconos = nombres.Select((n, i) => Cubo(n, 2 * i - 4, 3)).ToArray();
		foreach (GameObject icono in iconos) icono.layer = capa;
		GameObject caja = EngineHost.NewPrefab("Caja");
		caja.layer = capa;
		caja.AddComponent<BoxCollider>();
		caja.AddComponent<PackedSprite>().AddAnim("Cajas", 12);
		caja.AddComponent<CambiaAnimSprite>();
		GameObject franja = new GameObject("Franja"), cajas = new GameObject("Cajitas");
		franja.transform.position = new Vector3(0, -3, 0);
		// The strip is 12 wide, so twelve boxes get slices 1 unit wide: box i is centred at -6 +
		// 0.5 + i, from -5.5 to 5.5.
		franja.transform.localScale = new Vector3(12, 1, 1);
		ControladorCreditos creditos = Escena.Script<ControladorCreditos>(new GameObject("Creditos"), c =>
		{
			c.objetos = iconos; c.cajaPrefab = caja; c.cajaContenedora = franja; c.contenedorCajas = cajas; c.NombreApp = "Mis Juegos";
		});

		creditos.iniciar();
		EngineHost.Run(1.1f);
		// The icons appear in turn: at 1.1 s the first is growing and the second has not started.
		Assert.True(iconos[0].transform.localScale.x > 0 && iconos[1].transform.localScale.x == 0);
		EngineHost.Run(3f);
		Assert.All(iconos, g => Cerca(Vector3.one, g.transform.localScale));
		Assert.Equal(12, PoolManager.Pools["Cajas"].Spawned.Count);
		Transform[] hechas = cajas.transform.Cast<Transform>().ToArray();
		for (int i = 0; i < 12; i++)
		{
			Assert.Equal("Caja" + i, hechas[i].name);
			Cerca(new Vector3(-5.5f + i, -3, 0), hechas[i].position);
			Cerca(new Vector3(0.67f, 0.67f, 1), hechas[i].localScale);
			PackedSprite s = hechas[i].GetComponent<PackedSprite>();
			// Each box keeps the frame equal to its index and does not animate.
			Assert.True(s.CurrentFrame == i && !s.IsAnimating);
		}

		// Fingers on the icons and a box, the mouse on a box and on empty space.
		EngineHost.SetTouches(iconos.Select(g => g.transform).Append(hechas[3]).Select((t, i) => new Touch(i, Camera.main.WorldToScreenPoint(t.position), TouchPhase.Began)).ToArray());
		EngineHost.Frame();
		Escena.Tocar(hechas[11]);
		// A click on empty space opens no link.
		DemoMemoria.Tocar(new Vector2(512, 100));
		EngineHost.Run(0.9f);
		// The links open between 0.9 and 1.05 s after the touches.
		Assert.Empty(EngineHost.OpenedURLs);
		EngineHost.Run(0.15f);
		// The icons come in their own order, each with its own id, then the boxes in the order
		// touched, which share id 5 and carry the box name.
		var esperadas = new[] { "2", "6", "3", "1", "4" }.Select((id, i) => id + "&nombre=" + nombres[i]).Concat(new[] { "5&nombre=Caja3", "5&nombre=Caja11" });
		// Each query also carries an empty platform, the language, and the app name with its space
		// encoded as +.
		Assert.Equal(esperadas.Select(e => "http://www.links.example/links/ks.php?id=" + e + "&platform=&idioma=Spanish&producto=Mis+Juegos"), EngineHost.OpenedURLs);

		creditos.terminar();
		EngineHost.Run(1f);
		// terminar shrinks every icon and box to zero within 1 s.
		Assert.All(iconos.Concat(hechas.Select(t => t.gameObject)), g => Assert.Equal(Vector3.zero, g.transform.localScale));
	}

	[Fact]
	public void LosVideosSeVenAPantallaCompletaYLaAppSeCierra()
	{
		Escena.Nueva();
		playvideo videos = new GameObject("Videos").AddComponent<playvideo>();
		videos.verVideo1();
		Assert.Equal(new[] { "01.mp4" }, EngineHost.Movies);
		videos.salirApp();
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void ElFondoSeAjustaALaPantallaYVaYVieneEnProfundidad()
	{
		Escena.Nueva();
		GameObject fondo = Cubo("Fondo", 0, 0);
		fondo.transform.localScale = new Vector3(3, 2, 1);
		fondo.AddComponent<AjustarFondo>();
		// The fitting happens as soon as the script is added.
		Assert.Equal(4f, fondo.transform.localScale.x, 4);
		fondo.AddComponent<MovimientoFondo>();
		EngineHost.Frame();
		EngineHost.SetScreen(800, 400);
		EngineHost.Run(0.05f);
		Assert.Equal(4f, fondo.transform.localScale.x, 4);
		EngineHost.Run(0.06f);
		// The new screen is applied between 0.05 and 0.11 s after the change. Width follows the
		// screen's aspect: 4 at 1024x768 (4:3) becomes 6 at 800x400 (2:1), a ratio of 1.5 = 2 /
		// (4/3).
		Assert.Equal(6f, fondo.transform.localScale.x, 4);

		var z = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 600; i++) { EngineHost.Frame(); z.Add(fondo.transform.position.z); }
		int cima = z.IndexOf(z.Max());
		Assert.Equal(1f, z[cima], 3);
		// Depth rises to 1, peaking around frames 225 to 240, then falls back to about 0.
		Assert.InRange(cima, 225, 240);
		Assert.InRange(z.Skip(cima).Min(), 0f, 0.05f);
		// Only one tween runs on the background, so its movements do not pile up.
		Assert.Equal(1, iTween.Count(fondo));
	}

	[Fact]
	public void LasEstelasSiguenACadaDedoYSeApaganAlLevantarlo()
	{
		Escena.Nueva();
		ParticleEmitter[] e = Enumerable.Range(0, 3).Select(i => Cubo("Estela" + i, i, i).AddComponent<ParticleEmitter>()).ToArray();
		Transform[] p = e.Select(x => x.transform).ToArray();
		p[0].position = new Vector3(0, 0, 2);
		ColaParticulas cola = new GameObject("Cola").AddComponent<ColaParticulas>();
		// A count above the three trails keeps to them.
		cola.Particulas1 = p[0]; cola.Particulas2 = p[1]; cola.Particulas3 = p[2]; cola.nParticulas = 4;
		EngineHost.Frame();
		Assert.All(e, x => Assert.False(x.emit));

		// Finger ids 0, 1 and 3; id 3 has no trail of its own.
		EngineHost.SetTouches(new Touch(0, new Vector2(512, 384), TouchPhase.Began), new Touch(1, Vector3.zero, TouchPhase.Moved), new Touch(3, new Vector2(9, 9), TouchPhase.Began));
		EngineHost.Frame();
		// The screen centre, (512, 384), maps to x = 0 and y = 0 in the world.
		Cerca(new Vector3(0, 0, 2), p[0].position);
		// The screen corner maps to (-20/3, -5) at this depth, with the camera 10 units back.
		Cerca(new Vector3(-20 / 3f, -5, 2), p[1].position);
		Cerca(new Vector3(2, 2, 0), p[2].position);
		// The trail for finger 3 neither moves nor emits.
		Assert.Equal(new[] { true, true, false }, e.Select(x => x.emit));

		EngineHost.SetTouches(new Touch(0, new Vector2(512, 384), TouchPhase.Ended), new Touch(1, new Vector2(512, 384), TouchPhase.Stationary));
		EngineHost.Frame();
		Cerca(new Vector3(0, 0, 2), p[1].position);
		// An ended finger stops its trail where it is; a stationary one still moves its trail and
		// keeps it emitting.
		Assert.Equal(new[] { false, true, false }, e.Select(x => x.emit));
	}

	[Fact]
	public void LosAyudantesRegistranChoquesAplicanLaFuenteYPonenLaCapa()
	{
		Escena.Nueva();
		GameObject pelota = Cubo("Pelota", 0, 0), pared = Cubo("Pared", 1, 0);
		pelota.AddComponent<ColisionDebug>();
		pelota.SendMessage("OnCollisionEnter", new Collision(pared.collider, new ContactPoint(new Vector3(0.5f, 0, 0), new Vector3(-1, 0, 0), pelota.collider, pared.collider)));
		pelota.SendMessage("OnTriggerEnter", pared.collider);
		// The collision logs the other object's name, the contact point and the normal; the
		// trigger logs the collider only.
		Assert.Equal(new[] { "Pelota hit Pared", "CollidedCollider : Pared", "Point : (0.5, 0.0, 0.0)", "Normal : (-1.0, 0.0, 0.0)", "CollidedCollider : Pared" }, EngineHost.Log);

		GUIText texto = new GameObject("Texto").AddComponent<GUIText>();
		gui estilo = texto.gameObject.AddComponent<gui>();
		estilo.fontSize = 30;
		estilo.fontColor = Color.red;
		EngineHost.Frame();
		// Size and colour are applied within one frame.
		Assert.True(texto.fontSize == 30 && texto.material.color == Color.red);

		GameObject nieto = new GameObject("Nieto");
		pared.transform.parent = pelota.transform;
		nieto.transform.parent = pared.transform;
		// The layer reaches the root, its child and its grandchild.
		GameObjectHelper.SetLayerRecursively(pelota.transform, 9);
		Assert.All(new[] { pelota, pared, nieto }, g => Assert.Equal(9, g.layer));
	}

	[Fact]
	public void ElCodigoDeDhSeEjecutaAlCargarLaEscena()
	{
		Escena.Nueva();
		new GameObject("dh").AddComponent<dh>();
		// Adding the component logs its line at once, before any frame runs.
		Assert.Equal(new[] { "lol" }, EngineHost.Log);
	}
}
