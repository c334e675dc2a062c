using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scene's and the player's part for the tests.
static class Escena
{
	public static Camera Nueva()
	{
		EngineHost.Reset();
		GameObject camara = new GameObject("Main Camera");
		camara.tag = "MainCamera";
		camara.transform.position = new Vector3(0, 0, -10);
		return camara.AddComponent<Camera>();
	}

	// A script whose fields are set before its Awake, as a scene's saved values are.
	public static T Script<T>(GameObject go, System.Action<T> valores) where T : MonoBehaviour
	{
		bool activo = go.activeSelf;
		go.SetActive(false);
		T script = go.AddComponent<T>();
		valores(script);
		go.SetActive(activo);
		return script;
	}

	public static void Tocar(Component c) { DemoMemoria.Tocar(DemoMemoria.EnPantalla(c)); }
}
