/*
 * Builds the demo from the seed in the first argument (1 when none), lists the cards' screen
 * points, then plays one tap per input line until input ends or "Partida Terminada" has been sent.
 * Each tap's effects are read back as changed activa flags and new state machine events, and the
 * score is printed last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The start: the memory demo that CargaJuego names, played by taps typed as screen coordinates "x y".
public static class Program
{
	public static void Main(string[] args)
	{
		DemoMemoria demo = DemoMemoria.Montar(args.Length > 0 ? int.Parse(args[0]) : 1);
		Console.WriteLine("Screen " + Screen.width + "x" + Screen.height + "; cards (face down) at:");
		for (int i = 0; i < demo.cartas.Count; i++)
			Console.WriteLine("  card " + (i + 1) + " at " + Punto(DemoMemoria.EnPantalla(demo.cartas[i])));
		demo.controlador.comenzarJuego();
		int eventosVistos = 0;
		string linea;
		while ((linea = Console.ReadLine()) != null)
		{
			// Spaces and commas both separate, so "120,80" works. Lines with fewer than two
			// numbers are skipped and extra numbers are ignored, while a malformed number throws
			// and ends the run.
			string[] partes = linea.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (partes.Length < 2) continue;
			Vector2 punto = new Vector2(float.Parse(partes[0], CultureInfo.InvariantCulture), float.Parse(partes[1], CultureInfo.InvariantCulture));
			bool[] antes = demo.cartas.ConvertAll(c => c.activa).ToArray();
			Console.WriteLine("tap " + Punto(punto));
			DemoMemoria.Tocar(punto);
			Informar(demo, antes, "turned face up");
			antes = demo.cartas.ConvertAll(c => c.activa).ToArray();
			// Flags that change during these 1.5 s are the ones reported as turned back. The fresh
			// snapshot just above keeps them apart from the tap's own changes.
			EngineHost.Run(1.5f);
			Informar(demo, antes, "turned back");
			eventosVistos = Eventos(demo, eventosVistos);
			if (demo.maquina.sentEvents.Contains("Partida Terminada")) break;
		}
		EngineHost.Run(4f);
		eventosVistos = Eventos(demo, eventosVistos);
		demo.controlador.actualizarPuntuacion();
		Console.WriteLine("score: " + PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value);
	}

	static void Informar(DemoMemoria demo, bool[] antes, string cambio)
	{
		for (int i = 0; i < demo.cartas.Count; i++)
			if (antes[i] != demo.cartas[i].activa)
				Console.WriteLine("  card " + (i + 1) + " " + cambio + ", showing " + demo.cartas[i].numeroCarta);
	}

	static int Eventos(DemoMemoria demo, int vistos)
	{
		List<string> enviados = demo.maquina.sentEvents;
		// vistos is the index of the first event not yet printed, so each event is shown once
		// across calls.
		for (; vistos < enviados.Count; vistos++)
			Console.WriteLine("  event: " + enviados[vistos] + (enviados[vistos] == "Correcta Pareja" ? " (pair found)" : ""));
		return vistos;
	}

	/// <summary>
	/// Whole screen units: (319.6, 240.2) gives "320 240".
	/// </summary>
	static string Punto(Vector2 p) { return p.x.ToString("0", CultureInfo.InvariantCulture) + " " + p.y.ToString("0", CultureInfo.InvariantCulture); }
}
