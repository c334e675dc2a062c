/*
 * Drives a memory card game built by DemoMemoria.Montar. Cards are touched with Escena.Tocar and
 * time moves forward with EngineHost.Run. The tests then check each card's activa flag, its y
 * rotation, the events sent to its state machine and the score. Pareja finds a card's partner by
 * equal numeroCarta, which lets the tests pick matching and mismatched pairs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MemoriaTests
{
	/// <summary>
	/// Returns the first other card with the same numeroCarta. First throws if the card has no
	/// partner, so the deal must hold pairs.
	/// </summary>
	static JuegoMemoriaCarta Pareja(DemoMemoria demo, JuegoMemoriaCarta carta)
	{
		return demo.cartas.First(c => c != carta && c.numeroCarta == carta.numeroCarta);
	}

	[Fact]
	public void UnaParejaQuedaBocaArribaYDosDistintasSeVuelven()
	{
		DemoMemoria demo = DemoMemoria.Montar(3);
		demo.controlador.comenzarJuego();
		JuegoMemoriaCarta a = demo.cartas[0], b = Pareja(demo, a);
		// c is any card outside the first pair, and d is a card whose number differs from both a
		// and c, so touching c then d is a mismatch.
		JuegoMemoriaCarta c = demo.cartas.First(x => x != a && x != b), d = demo.cartas.First(x => x.numeroCarta != a.numeroCarta && x.numeroCarta != c.numeroCarta);

		Escena.Tocar(a);
		Escena.Tocar(b);
		// After the wait the matched pair stays inactive and turned to 180 degrees, and exactly
		// one match event has been sent.
		EngineHost.Run(1.5f);
		Assert.False(a.activa || b.activa);
		Assert.Equal(180f, a.transform.eulerAngles.y, 1);
		Assert.Equal(new[] { "Correcta Pareja" }, demo.maquina.sentEvents);

		Escena.Tocar(c);
		Escena.Tocar(d);
		// Mismatched cards go inactive at once. They only come back active, turned to 0, after the
		// wait, and touching c again sends no new event.
		Assert.False(c.activa || d.activa);
		EngineHost.Run(1.5f);
		Assert.True(c.activa && d.activa);
		Assert.Equal(0f, c.transform.eulerAngles.y, 1);
		Escena.Tocar(c);
		Assert.False(c.activa);
		Assert.Single(demo.maquina.sentEvents);
	}

	[Fact]
	public void TodasLasParejasTerminanLaPartidaYPuntuan()
	{
		DemoMemoria demo = DemoMemoria.Montar(5);
		demo.controlador.comenzarJuego();
		// Works on a copy, so removing matched cards leaves demo.cartas intact for Pareja to
		// search.
		List<JuegoMemoriaCarta> pendientes = new List<JuegoMemoriaCarta>(demo.cartas);
		while (pendientes.Count > 0)
		{
			JuegoMemoriaCarta a = pendientes[0], b = Pareja(demo, a);
			Escena.Tocar(a);
			Escena.Tocar(b);
			pendientes.Remove(a);
			pendientes.Remove(b);
		}
		// The end event has not been sent by 3.5 s but has been by 4.5 s, after nine match events.
		EngineHost.Run(3.5f);
		Assert.DoesNotContain("Partida Terminada", demo.maquina.sentEvents);
		EngineHost.Run(1f);
		Assert.Equal(9, demo.maquina.sentEvents.Count(e => e == "Correcta Pareja"));
		Assert.Equal("Partida Terminada", demo.maquina.sentEvents.Last());

		// 64 s played cost round(6.4) * 50 = 300 of the 1000 points; no mistakes were made.
		EngineHost.Run(64f - Time.time);
		// Starting from 40, the update adds the 700 left of the 1000, which gives the 740 checked
		// below.
		PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value = 40;
		demo.controlador.actualizarPuntuacion();
		Assert.Equal(740, PlayMakerGlobals.Instance.Variables.GetFsmInt("Puntuacion Actual").Value);
	}
}
