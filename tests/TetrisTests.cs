/*
 * Tests the falling-block game. Tablero resets the scene, and Montar builds the walls, the floor,
 * the piece and part prefabs, and a CreaPiezasScript whose preview container sits at x = 10.
 * EnJuego creates and places a piece, waits for it, takes it from the FSM variable piezaActual and
 * restarts it. Partes lists a piece's parts as sorted, rounded coordinates, and Parte instantiates
 * a part under a given parent. The tests check movement, rotation, the ghost, line clearing,
 * levels, the token pool, pause and game end against positions, events and global variables.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TetrisTests
{
	/// <summary>
	/// The only clip expected to play when a rotation is blocked.
	/// </summary>
	static readonly AudioClip imposible = new AudioClip("imposible", 0.2f);

	// The board: walls at x = ±3 and the floor at y = -4 close columns -2..2 from row -3 up; pieces come in at the
	// origin, the preview sits at x = 10. Parts are 0.9 wide on a grid of 1.
	static CreaPiezasScript Tablero(int semilla)
	{
		Escena.Nueva();
		return Montar(semilla);
	}

	// The level's objects, as the scene holds them.
	static CreaPiezasScript Montar(int semilla)
	{
		// The seed fixes which shapes come out, so the expected layouts in each test depend on it.
		Random.seed = semilla;
		Bloque(-3, 0, 0.9f, 20);
		Bloque(3, 0, 0.9f, 20);
		// The floor spans x = -3.5 to 3.5 with its top at y = -3.55, so a 0.9 part centred on row
		// -3 (-3.45 to -2.55) clears it and row -3 is the lowest free row.
		Bloque(0, -4, 7, 0.9f);
		GameObject pieza = EngineHost.NewPrefab("Pieza");
		pieza.AddComponent<PiezaScript>().sonidoMovimientoImposible = imposible;
		pieza.AddComponent<PlayMakerFSM>();
		GameObject parte = EngineHost.NewPrefab("Parte");
		parte.tag = "Pieza";
		parte.AddComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 1);
		parte.AddComponent<PartePiezaScript>();
		parte.AddComponent<PlayMakerFSM>();
		// Three frames in the Piezas animation; the tests read CurrentFrame to tell which shape a
		// part belongs to.
		parte.AddComponent<PackedSprite>().AddAnim("Piezas", 3);
		parte.AddComponent<CambiaAnimSprite>();
		GameObject go = new GameObject("Piezas");
		go.AddComponent<PlayMakerFSM>();
		CreaPiezasScript c = go.AddComponent<CreaPiezasScript>();
		c.piezaCompletaPrefab = pieza;
		c.partePiezaPrefab = parte;
		c.contenedorPiezaSiguiente = new GameObject("Siguiente").transform;
		c.contenedorPiezaSiguiente.position = new Vector3(10, 0, 0);
		EngineHost.Frame();
		return c;
	}

	static GameObject Bloque(float x, float y, float ancho, float alto)
	{
		GameObject b = new GameObject("Bloque");
		b.transform.position = new Vector3(x, y, 0);
		b.AddComponent<BoxCollider>().size = new Vector3(ancho, alto, 1);
		return b;
	}

	static PlayMakerFSM Maquina(Component c) { return c.GetComponent<PlayMakerFSM>(); }

	// The piece the state machine gets on "Pieza Lista"; it takes the piece over from where it stands.
	static PiezaScript EnJuego(CreaPiezasScript c)
	{
		// Creating and then placing puts a piece in play. The first test shows that 0.6 s is
		// enough for Pieza Lista.
		c.crearNuevaPieza();
		c.colocarNuevaPieza();
		EngineHost.Run(0.6f);
		PiezaScript p = Maquina(c).FsmVariables.GetFsmGameObject("piezaActual").Value.GetComponent<PiezaScript>();
		p.iniciarDeNuevo();
		return p;
	}

	static string Partes(Component pieza)
	{
		// Each part as an "x,y" world position rounded to the grid, sorted as strings, so the
		// result does not depend on child order.
		return string.Join(" ", pieza.transform.Cast<Transform>().Select(t => Mathf.Round(t.position.x) + "," + Mathf.Round(t.position.y)).OrderBy(s => s));
	}

	// A part left on the board (under the pieces controller, as Destruir leaves it) or in a piece.
	static PartePiezaScript Parte(Transform padre, float x, float y)
	{
		// padre.root must carry CreaPiezasScript, so padre has to sit under the pieces controller.
		GameObject p = (GameObject)Object.Instantiate(padre.root.GetComponent<CreaPiezasScript>().partePiezaPrefab);
		p.transform.parent = padre;
		p.transform.position = new Vector3(x, y, 0);
		return p.GetComponent<PartePiezaScript>();
	}

	[Fact]
	public void CrearNuevaPiezaLlenaLaVistaPreviaYPasaUnaPiezaAJugar()
	{
		CreaPiezasScript c = Tablero(2);
		c.crearNuevaPieza();
		// The first call fills the preview with two pieces, both beyond x = 9.
		Transform a = c.transform.Find("Pieza0"), b = c.transform.Find("Pieza1");
		Assert.True(a.position.x > 9 && b.position.x > 9);
		c.colocarNuevaPieza();
		EngineHost.Run(0.6f);
		Assert.Equal(new[] { "Pieza Lista" }, Maquina(c).sentEvents);
		Assert.Same(a.gameObject, Maquina(c).FsmVariables.GetFsmGameObject("piezaActual").Value);
		// Shape 2 plays, every part on frame 2 and out of the preview's layer; shape 1 waits in the preview.
		Assert.Equal("-1,0 0,0 0,1", Partes(a));
		Assert.All(a.Cast<Transform>(), t => Assert.True(t.gameObject.layer == 0 && t.GetComponent<PackedSprite>().CurrentFrame == 2 && !t.GetComponent<PackedSprite>().IsAnimating));
		Assert.Equal(2, b.childCount);
		Assert.All(b.Cast<Transform>(), t => Assert.True(t.gameObject.layer == 25 && t.position.x > 9 && t.GetComponent<PackedSprite>().CurrentFrame == 1));

		// A second round moves the preview piece into play at its parent's origin and puts Pieza2
		// in the preview.
		c.crearNuevaPieza();
		c.colocarNuevaPieza();
		EngineHost.Run(0.6f);
		Assert.Same(b.gameObject, Maquina(c).FsmVariables.GetFsmGameObject("piezaActual").Value);
		Assert.Equal(Vector3.zero, b.localPosition);
		Assert.True(c.transform.Find("Pieza2").position.x > 9);
	}

	[Fact]
	public void MoverYRotarSoloDondeLasPartesQuedanLibres()
	{
		PiezaScript p = EnJuego(Tablero(1));
		Assert.Equal("-1,0 0,0 1,0", Partes(p));
		// Each step is a direction and the expected x. Right reaches 1, and a second right is
		// stopped by the wall at 3. Left goes to 0 and -1, and a further left is stopped because
		// the parts would reach -3.
		foreach (string paso in new[] { "D:1", "D:1", "I:0", "I:-1", "I:-1" })
		{
			if (paso[0] == 'D') p.MoverLadoDerecha(); else p.MoverLadoIzquierda();
			EngineHost.Run(0.2f);
			Assert.Equal(float.Parse(paso.Substring(2)), p.transform.position.x);
		}
		// Rotating at x = -1 stands the bar upright in column -1; one more left moves it to column
		// -2.
		p.Rotar();
		EngineHost.Run(0.2f);
		Assert.Equal("-1,-1 -1,0 -1,1", Partes(p));
		p.MoverLadoIzquierda();
		EngineHost.Run(0.2f);
		// Turned back flat, the bar would reach into the wall at x = -3.
		p.Rotar();
		EngineHost.Run(0.2f);
		Assert.Equal("-2,-1 -2,0 -2,1", Partes(p));
		// The blocked turn leaves the parts in place and plays the impossible-move clip, the only
		// sound so far.
		Assert.Equal(imposible, EngineHost.Played.Single().clip);
	}

	[Fact]
	public void MoverAbajoCaeUnaFilaYEnElSueloColocaLaPieza()
	{
		PiezaScript p = EnJuego(Tablero(1));
		// Three drops take the piece from 0 down to row -3 with no event. The fourth is blocked by
		// the floor and sends Colocada Pieza.
		for (int fila = -1; fila >= -3; fila--)
		{
			p.MoverAbajo();
			EngineHost.Run(0.2f);
			Assert.Equal(fila, p.transform.position.y);
		}
		Assert.Empty(Maquina(p).sentEvents);
		p.MoverAbajo();
		EngineHost.Run(0.2f);
		Assert.Equal(-3, p.transform.position.y);
		Assert.Equal(new[] { "Colocada Pieza" }, Maquina(p).sentEvents);
	}

	[Fact]
	public void ElFantasmaYBajarDeGolpeVanALaFilaLibreMasBaja()
	{
		CreaPiezasScript c = Tablero(1);
		// A block at (0, -3) makes row -2 the lowest row the bar can reach.
		Bloque(0, -3, 0.9f, 0.9f);
		PiezaScript p = EnJuego(c);
		p.ActualizarFantasma();
		EngineHost.Frame();
		// The ghost is found by name under the controller. The piece itself stays at the origin
		// until BajarDeGolpe drops it to the ghost's row.
		Transform fantasma = c.transform.Find("Fantasma-" + p.name);
		Assert.Equal(new Vector3(0, -2, 0), fantasma.position);
		Assert.Equal(new Vector3(0, 0, 0), p.transform.position);
		p.BajarDeGolpe();
		EngineHost.Run(0.2f);
		Assert.Equal(new Vector3(0, -2, 0), p.transform.position);
		Assert.Equal(new[] { "Colocada Pieza" }, Maquina(p).sentEvents);
		Assert.False(fantasma.gameObject.activeSelf);
	}

	[Fact]
	public void UnaPiezaNoEntraEnUnaCasillaOcupada()
	{
		CreaPiezasScript c = Tablero(1);
		PiezaScript p = EnJuego(c);
		// A board part at (1, -1) fills a cell the bar would enter one row down. The drop is
		// refused and Posicion No Valida is sent instead of Colocada Pieza.
		Parte(c.transform, 1, -1);
		EngineHost.Frame();
		p.MoverAbajo();
		EngineHost.Run(0.2f);
		Assert.Equal(0f, p.transform.position.y);
		Assert.Equal(new[] { "Posicion No Valida" }, Maquina(p).sentEvents);
	}

	[Fact]
	public void UnaPiezaGiradaVuelveDelPoolSinGirar()
	{
		CreaPiezasScript c = Tablero(1);
		PiezaScript p = EnJuego(c);
		p.Rotar();
		EngineHost.Run(0.2f);
		Assert.Equal(90f, p.transform.eulerAngles.z, 3);
		// After Destruir, the next crearNuevaPieza hands back this same object as Pieza2, and its
		// z rotation must then be 0.
		p.Destruir();
		EngineHost.Frame();
		c.crearNuevaPieza();
		Assert.Same(p.transform, c.transform.Find("Pieza2"));
		Assert.Equal(0f, p.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void TrasCargarOtraVezElNivelLaSegundaPartidaTieneFantasma()
	{
		// Three pieces leave ghosts of shapes 0 and 1; the level loaded again with the same seed plays shape 0 first.
		CreaPiezasScript c = Tablero(1);
		for (int i = 0; i < 3; i++)
		{
			PiezaScript jugada = EnJuego(c);
			jugada.ActualizarFantasma();
			jugada.BajarDeGolpe();
			EngineHost.Run(0.3f);
		}
		// Reloading the level and rebuilding with seed 1 checks that the second game still shows
		// the ghost at row -3 and that finalizarJuego hides it.
		Application.LoadLevel("JuegoTetris");
		EngineHost.Frame();
		c = Montar(1);
		PiezaScript p = EnJuego(c);
		p.ActualizarFantasma();
		EngineHost.Frame();
		Transform fantasma = c.transform.Find("Fantasma-" + p.name);
		Assert.True(fantasma.gameObject.activeInHierarchy);
		Assert.Equal(new Vector3(0, -3, 0), fantasma.position);
		JuegoTetrisControlHelper ayuda = new GameObject("Ayuda").AddComponent<JuegoTetrisControlHelper>();
		ayuda.tetrisControlador = c;
		ayuda.finalizarJuego();
		Assert.Equal("Terminar Juego", Maquina(c).sentEvents.Last());
		Assert.False(fantasma.gameObject.activeSelf);
	}

	[Fact]
	public void UnaFilaLlenaEsLineaYLasPartesDeEncimaBajanUnaFila()
	{
		CreaPiezasScript c = Tablero(1);
		Transform pieza = new GameObject("Pieza7").transform;
		pieza.parent = c.transform;
		// Row -3 is filled from x = -2 to 2. The centre part sits inside a piece named Pieza7, and
		// the rest lie on the board.
		PartePiezaScript[] fila = { Parte(c.transform, -2, -3), Parte(c.transform, -1, -3), Parte(pieza, 0, -3), Parte(c.transform, 1, -3), Parte(c.transform, 2, -3) };
		PartePiezaScript encima = Parte(c.transform, 1, -2), alta = Parte(c.transform, -1, -1);
		EngineHost.Frame();
		// A check from one part counts one line in numLineasHechas at once. After 1 s every part
		// of the row has received Es Linea, and the parts above have dropped one row: (1, -2) to
		// (1, -3) and (-1, -1) to (-1, -2).
		fila[2].comprobarLinea();
		Assert.Equal(1f, PlayMakerGlobals.Instance.Variables.GetFsmFloat("numLineasHechas").Value);
		EngineHost.Run(1f);
		Assert.All(fila, f => Assert.Contains("Es Linea", Maquina(f).sentEvents));
		Assert.Equal(new Vector3(1, -3, 0), encima.transform.position);
		Assert.Equal(new Vector3(-1, -2, 0), alta.transform.position);
	}

	[Fact]
	public void UnaFilaConHuecoNoEsLinea()
	{
		CreaPiezasScript c = Tablero(1);
		Transform pieza = new GameObject("Pieza7").transform;
		pieza.parent = c.transform;
		// Row -3 is left empty at x = 1, so the check sends No Linea and the count stays 0.
		Parte(c.transform, -2, -3);
		Parte(c.transform, -1, -3);
		Parte(c.transform, 2, -3);
		PartePiezaScript parte = Parte(pieza, 0, -3);
		EngineHost.Frame();
		parte.comprobarLinea();
		EngineHost.Run(1f);
		Assert.Equal(new[] { "No Linea" }, Maquina(parte).sentEvents);
		Assert.Equal(0f, PlayMakerGlobals.Instance.Variables.GetFsmFloat("numLineasHechas").Value);
	}

	[Fact]
	public void NivelSiguienteSubeElNivelYAcortaElTiempoHastaUnMinimo()
	{
		Escena.Nueva();
		JuegoTetrisControlador control = new GameObject("Control").AddComponent<JuegoTetrisControlador>();
		FsmVariables v = PlayMakerGlobals.Instance.Variables;
		// Level 4 becomes 5 with a time of 0.4. Starting from 11, the time comes out at 0.06.
		v.GetFsmInt("nivelActual").Value = 4;
		control.nivelSiguiente();
		Assert.Equal(5, v.GetFsmInt("nivelActual").Value);
		Assert.Equal(0.4f, v.GetFsmFloat("tiempoActual").Value, 4);
		v.GetFsmInt("nivelActual").Value = 11;
		control.nivelSiguiente();
		Assert.Equal(0.06f, v.GetFsmFloat("tiempoActual").Value, 4);
	}

	[Fact]
	public void LasFichasDelNivelSalenDeSuPoolYVuelvenAEl()
	{
		Escena.Nueva();
		GameObject ficha = EngineHost.NewPrefab("Ficha");
		ficha.AddComponent<PackedSprite>().AddAnim("Piezas", 3);
		ficha.AddComponent<CambiaAnimSprite>();
		JuegoTetrisControlFichas fichas = new GameObject("Fichas").AddComponent<JuegoTetrisControlFichas>();
		fichas.fichaPrefab = ficha;
		// Four tokens are spawned with frames 0, 1, 2, 0, cycling through the three animation
		// frames.
		fichas.crearFichasNivel(4);
		SpawnPool pool = PoolManager.Pools["ContenedorFichas"];
		Assert.Equal(4, fichas.transform.childCount);
		Assert.Equal(new[] { 0, 1, 2, 0 }, fichas.transform.Cast<Transform>().Select(t => t.GetComponent<PackedSprite>().CurrentFrame));
		// Removing three leaves only the first token, Ficha_Pieza_0, spawned after 2 s.
		fichas.quitarFichasNivel(3);
		EngineHost.Run(2f);
		Assert.Equal(3, pool.Despawned.Count);
		Assert.Equal("Ficha_Pieza_0", pool.Spawned.Single().name);

		// After the game ends, the next round's removals reach only its own pieces, never one
		// that the pool has handed out again.
		fichas.terminarJuego();
		EngineHost.Run(1f);
		fichas.crearFichasNivel(1);
		EngineHost.Run(1f);
		fichas.quitarFichasNivel(2);
		EngineHost.Run(0.53f);
		fichas.crearFichasNivel(1);
		EngineHost.Run(0.5f);
		// Only the last round's token is still spawned.
		Assert.Single(pool.Spawned);
	}

	[Fact]
	public void PausarCongelaElTiempoYFinalizarJuegoTerminaLaPartida()
	{
		CreaPiezasScript c = Tablero(1);
		PiezaScript p = EnJuego(c);
		p.ActualizarFantasma();
		JuegoTetrisControlHelper ayuda = new GameObject("Ayuda").AddComponent<JuegoTetrisControlHelper>();
		ayuda.tetrisControlador = c;
		// pausar toggles Time.timeScale between 0 and 1. finalizarJuego called while paused
		// restores 1, clears pausado, sends Terminar Juego and hides the ghost.
		ayuda.pausar();
		Assert.Equal(0f, Time.timeScale);
		ayuda.pausar();
		Assert.Equal(1f, Time.timeScale);
		ayuda.pausar();
		ayuda.finalizarJuego();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(ayuda.pausado);
		Assert.Equal("Terminar Juego", Maquina(c).sentEvents.Last());
		Assert.False(c.transform.Find("Fantasma-" + p.name).gameObject.activeSelf);
	}
}
