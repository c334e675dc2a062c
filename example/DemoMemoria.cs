using System.Collections.Generic;
using UnityEngine;

// The memory demo's scene, built in code as the scene file would hold it: the system controller,
// a camera, the controller under a panel with its state machine, posicionador and card prefab.
public class DemoMemoria
{
	public JuegoMemoriaControlador controlador;
	public PlayMakerFSM maquina;
	public List<JuegoMemoriaCarta> cartas = new List<JuegoMemoriaCarta>();

	public static DemoMemoria Montar(int semilla)
	{
		EngineHost.Reset();
		Random.seed = semilla;
		GameObject sistema = new GameObject("Sistema");
		sistema.AddComponent<SystemController>();
		// The editor calls Reset when the component is added to the scene.
		sistema.SendMessage("Reset");
		GameObject camara = new GameObject("Main Camera");
		camara.tag = "MainCamera";
		camara.transform.position = new Vector3(0, 0, -10);
		camara.AddComponent<Camera>();

		GameObject posicionador = new GameObject("Posicionador");
		posicionador.transform.localScale = new Vector3(8, 4, 1);

		GameObject carta = EngineHost.NewPrefab("Carta");
		carta.AddComponent<BoxCollider>();
		carta.AddComponent<PackedSprite>().AddAnim("Cartas", 10);
		carta.AddComponent<JuegoMemoriaCarta>();
		Giro(carta, "GiroUp", iTweenEvent.TweenType.RotateTo, iTween.Hash("y", 180, "time", 0.4f));
		Giro(carta, "GiroDown", iTweenEvent.TweenType.RotateTo, iTween.Hash("y", 0, "time", 0.4f));
		Giro(carta, "GiroBien", iTweenEvent.TweenType.PunchScale, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0), "time", 0.8f));
		new GameObject("Reverso").transform.parent = carta.transform;

		GameObject panel = new GameObject("Panel");
		panel.AddComponent<UIPanel>();
		GameObject juego = new GameObject("JuegoMemoria");
		juego.SetActive(false);
		juego.transform.parent = panel.transform;
		DemoMemoria demo = new DemoMemoria();
		demo.maquina = juego.AddComponent<PlayMakerFSM>();
		demo.controlador = juego.AddComponent<JuegoMemoriaControlador>();
		demo.controlador.cartaMemoria = carta;
		demo.controlador.posicionador = posicionador.transform;
		demo.controlador.m_controlador = demo.maquina;
		juego.SetActive(true);
		foreach (Transform hijo in juego.transform) demo.cartas.Add(hijo.GetComponent<JuegoMemoriaCarta>());
		EngineHost.Frame();
		return demo;
	}

	static void Giro(GameObject carta, string nombre, iTweenEvent.TweenType tipo, System.Collections.Hashtable valores)
	{
		iTweenEvent giro = carta.AddComponent<iTweenEvent>();
		giro.tweenName = nombre;
		giro.type = tipo;
		giro.values = valores;
	}

	public static Vector2 EnPantalla(Component c) { return Camera.main.WorldToScreenPoint(c.transform.position); }

	// A mouse tap: pressed for one frame, released the next.
	public static void Tocar(Vector2 punto)
	{
		EngineHost.PressMouse(punto);
		EngineHost.Frame();
		EngineHost.ReleaseMouse(punto);
		EngineHost.Frame();
	}
}
