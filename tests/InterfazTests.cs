/*
 * Drives the game's interface scripts through EngineHost: animated and big text, the music
 * controller with its fades, pauses and mute, the launcher buttons, one-shot game sounds and
 * tapped bouncers. Each test starts from Escena.Nueva and steps simulated time with
 * EngineHost.Run, reading scale, colour, text, clip and volume between steps. EngineHost.Played
 * keeps the sounds played so tests can check clip, source, pitch and volume. Musica builds the
 * music object both music tests use and lets one frame pass before any call on it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InterfazTests
{
	// The music object as the scene holds it: a looping AudioSource and one clip per track, started.
	static ControlMusical Musica(out AudioClip[] pistas)
	{
		pistas = Enumerable.Range(0, 8).Select(i => new AudioClip("Pista" + i, 60f)).ToArray();
		GameObject go = new GameObject("Musica");
		go.AddComponent<AudioSource>().loop = true;
		ControlMusical musica = go.AddComponent<ControlMusical>();
		musica.musicas = pistas;
		EngineHost.Frame();
		return musica;
	}

	[Fact]
	public void TextoAnimadoMuestraElTiempoRebotaCreceYSeEsconde()
	{
		Escena.Nueva();
		GameObject go = new GameObject("Tiempo");
		go.AddComponent<MeshRenderer>();
		SpriteText sprite = go.AddComponent<SpriteText>();
		JuegosTextoScript texto = go.AddComponent<JuegosTextoScript>();

		// 125 s shows as 02:05, two digits each for minutes and seconds, after the colour-tag
		// prefix.
		texto.cambiarTextoTiempoAnimado(125);
		Assert.Equal("[#FFFFFFFF]W[#FFFFFFEE]02:05", sprite.Text);
		EngineHost.Run(0.1f);
		// 0.1 s in, the punch has pushed the scale past 1.5.
		Assert.True(go.transform.localScale.x > 1.5f);
		// A punch over a running one starts again from the resting size.
		texto.cambiarTextoTiempoAnimado(61);
		EngineHost.Run(1.3f);
		Assert.Equal("[#FFFFFFFF]W[#FFFFFFEE]01:01", sprite.Text);
		Assert.Equal(Vector3.one, go.transform.localScale);

		// The plain version sets the text without starting any iTween on the object.
		texto.cambiarTextoTiempo(9);
		Assert.Equal("[#FFFFFFFF]W[#FFFFFFEE]00:09", sprite.Text);
		Assert.Equal(0, iTween.Count(go));

		// The text is set at once, but the scale stays at zero through the 0.5 s delay before
		// growing to 1.
		texto.inicarTextoAnimadoConDelay("Hola", 0.5f);
		Assert.Equal("Hola", sprite.Text);
		EngineHost.Run(0.45f);
		Assert.Equal(Vector3.zero, go.transform.localScale);
		EngineHost.Run(1.3f);
		Assert.Equal(Vector3.one, go.transform.localScale);
		// esconder(0) shrinks the text to zero within 0.75 s.
		texto.StartCoroutine(texto.esconder(0f));
		EngineHost.Run(0.75f);
		Assert.Equal(Vector3.zero, go.transform.localScale);
	}

	[Fact]
	public void AnimarColorLlevaElTextoAEseColor()
	{
		Escena.Nueva();
		GameObject go = new GameObject("Texto");
		go.AddComponent<MeshRenderer>();
		JuegosTextoScript texto = go.AddComponent<JuegosTextoScript>();
		texto.animarColor(Color.red);
		// Running exactly k_TiempoAnimaciones is enough for the material colour to reach the
		// target.
		EngineHost.Run(texto.k_TiempoAnimaciones);
		Assert.Equal(Color.red, go.renderer.material.color);
	}

	[Fact]
	public void TextoGrandeApareceDesapareceYSeApaga()
	{
		Escena.Nueva();
		GameObject go = new GameObject("TextoGrande");
		go.transform.localScale = new Vector3(2, 2, 1);
		SpriteText sprite = go.AddComponent<SpriteText>();
		TextoGrandeScript grande = go.AddComponent<TextoGrandeScript>();
		// The object is inactive from the start; only LanzarTexto shows it.
		Assert.False(go.activeSelf);

		grande.LanzarTexto("Bien", 0.5f, Color.red);
		Assert.True(go.activeSelf);
		Assert.Equal("Bien", sprite.Text);
		Assert.Equal(Vector3.zero, go.transform.localScale);
		Assert.Equal(0f, sprite.color.a);
		EngineHost.Run(1.4f);
		// After 1.4 s the scale is back to what the object had, (2, 2, 1), and the colour is full;
		// 0.85 s later it has shrunk, faded and switched off.
		Assert.Equal(new Vector3(2, 2, 1), go.transform.localScale);
		Assert.Equal(Color.red, sprite.color);
		EngineHost.Run(0.85f);
		Assert.False(go.activeSelf);
		Assert.Equal(Vector3.zero, go.transform.localScale);
		Assert.Equal(0f, sprite.color.a);

		// Without a colour it fades in to the last one; cut short, it leaves before its entrance ends.
		grande.LanzarTexto("Otra", 0f);
		EngineHost.Run(0.3f);
		Assert.True(sprite.color.r > 0f && sprite.color.g == 0f);
		grande.StartCoroutine(grande.desaparecerTextoSiMoviendose());
		EngineHost.Run(0.85f);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void MusicaCambiaConFundidosPausaSigueYSeSilencia()
	{
		Escena.Nueva();
		AudioClip[] pistas;
		ControlMusical musica = Musica(out pistas);
		AudioSource fuente = musica.audio;

		// From the first track the new clip is playing by about 1 s, and the volume is back near 1
		// a second later.
		musica.StartCoroutine(musica.CambiarMusica(1));
		EngineHost.Run(1.05f);
		Assert.Equal(pistas[1], fuente.clip);
		Assert.True(fuente.isPlaying);
		EngineHost.Run(1f);
		Assert.InRange(fuente.volume, 0.98f, 1f);
		// Leaving a playing track fades it out over about 1 s (volume near 0.5 at 0.5 s, old
		// clip), swaps the clip, then fades in (near 0.5 again half a second later).
		musica.StartCoroutine(musica.CambiarMusica(2));
		EngineHost.Run(0.5f);
		Assert.Equal(pistas[1], fuente.clip);
		Assert.InRange(fuente.volume, 0.45f, 0.55f);
		EngineHost.Run(1f);
		Assert.Equal(pistas[2], fuente.clip);
		Assert.InRange(fuente.volume, 0.4f, 0.6f);
		EngineHost.Run(1f);

		// The same track restarts only when stopped.
		int sonados = EngineHost.Played.Count;
		musica.StartCoroutine(musica.CambiarMusica(2));
		Assert.Equal(sonados, EngineHost.Played.Count);
		fuente.Stop();
		musica.StartCoroutine(musica.CambiarMusica(2));
		Assert.Equal(sonados + 1, EngineHost.Played.Count);
		EngineHost.Run(1.05f);

		// PausarMusica fades for about 1 s before stopping; ContinuarMusica restarts playback at
		// once.
		musica.StartCoroutine(musica.PausarMusica());
		EngineHost.Run(0.5f);
		Assert.True(fuente.isPlaying);
		EngineHost.Run(0.55f);
		Assert.False(fuente.isPlaying);
		musica.ContinuarMusica();
		Assert.True(fuente.isPlaying);
		EngineHost.Run(1.05f);
		// PausarMusicaTiempo stops at once and resumes only after slightly more than its 2 s.
		musica.StartCoroutine(musica.PausarMusicaTiempo(2f));
		Assert.False(fuente.isPlaying);
		EngineHost.Run(2.1f);
		Assert.False(fuente.isPlaying);
		EngineHost.Run(0.1f);
		Assert.True(fuente.isPlaying);
		EngineHost.Run(1.05f);

		// Muted, the tracks still change but no fade lifts the volume.
		musica.toggleMute();
		Assert.Equal(0f, fuente.volume);
		musica.StartCoroutine(musica.CambiarMusica(3));
		EngineHost.Run(2.1f);
		Assert.Equal(pistas[3], fuente.clip);
		Assert.Equal(0f, fuente.volume);
		// Unmuting restores full volume at once.
		musica.toggleMute();
		Assert.Equal(1f, fuente.volume);

		// Muting stops a fade already running, out or in.
		musica.StartCoroutine(musica.CambiarMusica(4));
		EngineHost.Run(0.5f);
		musica.toggleMute();
		EngineHost.Run(0.1f);
		// Muting during the fade-out pins the volume at 0; muting during the later fade-in does
		// the same, while the clip still changes to track 4.
		Assert.Equal(0f, fuente.volume);
		musica.toggleMute();
		EngineHost.Run(1f);
		musica.toggleMute();
		EngineHost.Run(0.1f);
		Assert.Equal(pistas[4], fuente.clip);
		Assert.Equal(0f, fuente.volume);
	}

	[Fact]
	public void LanzadorSuenaYCambiaOPausaLaMusica()
	{
		Escena.Nueva();
		AudioClip[] pistas;
		ControlMusical musica = Musica(out pistas);
		GameObject boton = new GameObject("Lanzador");
		JuegosLanzadorController lanzador = boton.AddComponent<JuegosLanzadorController>();
		lanzador.musicaControlador = musica;
		lanzador.sonidoToque = new AudioClip("Toque", 0.2f);

		// A button that changes the music: its tap at its own pitch, then its game's track.
		boton.SendMessage("comenzarJuego3");
		EngineHost.PlayedSound toque = EngineHost.Played.Last();
		Assert.Equal(lanzador.sonidoToque, toque.clip);
		// Button 3 taps at pitch 0.9 as a one-shot, and track 3 is on after about 1 s.
		Assert.Equal(0.9f, toque.pitch);
		Assert.True(toque.oneShot);
		EngineHost.Run(1.05f);
		Assert.Equal(pistas[3], musica.audio.clip);

		// The button that pauses the music instead.
		boton.SendMessage("comenzarJuego6");
		// Button 6 taps at pitch 0.75 and pauses the music.
		Assert.Equal(0.75f, EngineHost.Played.Last().pitch);
		EngineHost.Run(1.05f);
		Assert.False(musica.audio.isPlaying);

		// musicaMenu goes back to track 0 and plays it even after a pause.
		lanzador.musicaMenu();
		EngineHost.Run(1.05f);
		Assert.Equal(pistas[0], musica.audio.clip);
		Assert.True(musica.audio.isPlaying);
	}

	[Fact]
	public void SonidosDelJuegoSuenanUnaVezEnLaFuenteDelObjeto()
	{
		Escena.Nueva();
		GameObject go = new GameObject("Sonidos");
		AudioSource fuente = go.AddComponent<AudioSource>();
		ControladorJuegoSonidos s = go.AddComponent<ControladorJuegoSonidos>();
		s.sonido1 = new AudioClip("Sonido1", 0.5f);

		// play1 is reached by SendMessage and plays sonido1 once, as a one-shot on the object's
		// own AudioSource.
		go.SendMessage("play1");
		EngineHost.PlayedSound sonido = Assert.Single(EngineHost.Played);
		Assert.True(sonido.clip == s.sonido1 && sonido.source == fuente && sonido.oneShot);
	}

	[Fact]
	public void BotadorTocadoRebotaDesdeSuEscalaYSuenaConTonoVariado()
	{
		Escena.Nueva();
		// Fixed seed so the random pitches repeat from run to run.
		Random.seed = 7;
		GameObject control = new GameObject("ControlBotadores");
		control.AddComponent<ControlBotadores>().sonidoBote = new AudioClip("Bote", 0.3f);
		GameObject bola = GameObject.CreatePrimitive(PrimitiveType.Cube);
		bola.layer = LayerMask.NameToLayer("Botadores");
		bola.transform.position = new Vector3(-2, 0, 0);
		bola.transform.localScale = new Vector3(2, 2, 2);
		GameObject otro = GameObject.CreatePrimitive(PrimitiveType.Cube);
		otro.transform.position = new Vector3(2, 0, 0);
		EngineHost.Frame();

		// The cube off the Botadores layer gives no sound and keeps its scale.
		Escena.Tocar(otro.transform);
		EngineHost.Run(0.2f);
		Assert.Empty(EngineHost.Played);
		Assert.Equal(Vector3.one, otro.transform.localScale);

		Escena.Tocar(bola.transform);
		EngineHost.Run(0.2f);
		Assert.NotEqual(new Vector3(2, 2, 2), bola.transform.localScale);
		// A finger's tap mid-bounce punches again from the scale of the first tap.
		EngineHost.SetTouches(new Touch(0, DemoMemoria.EnPantalla(bola.transform), TouchPhase.Began));
		EngineHost.Frame();
		EngineHost.Run(1.6f);
		// The bounce ends on the original (2, 2, 2), with two sounds on the controller's source at
		// volume 0.6 and pitches within 1 ± 0.15 that differ.
		Assert.Equal(new Vector3(2, 2, 2), bola.transform.localScale);
		Assert.Equal(2, EngineHost.Played.Count);
		Assert.All(EngineHost.Played, p =>
		{
			Assert.True(p.clip.name == "Bote" && p.source == control.audio && p.volume == 0.6f);
			Assert.InRange(p.pitch, 0.85f, 1.15f);
		});
		Assert.NotEqual(EngineHost.Played[0].pitch, EngineHost.Played[1].pitch);
	}
}
