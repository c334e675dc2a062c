/*
 * Moves an Arkanoid-style ball: spawning it, launching it, and reshaping its velocity after each
 * contact so it keeps one speed per level. aparecerBola puts the rigidbody to sleep, sets the
 * speed and plays a fade and scale-in, and that tween's oncomplete calls golpeInicial, which
 * launches the ball and sets the controller state to Jugando. Touching the object named by
 * nombreSuelo marks the ball dead and notifies the controller; while dead, mantenerMagnitud
 * returns zero. Leaving any contact plays a sound, steers x after paddle hits, enforces a minimum
 * vertical speed, rescales the velocity and reports box hits.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class JuegoArkanoidPelota : MonoBehaviour
{
	/// <summary>
	/// After every contact exit, a vertical speed below this is pushed to plus or minus this value.
	/// </summary>
	public float kMinVelocidadY;
	
	public float kMaxVelocidadX;
	
	/// <summary>
	/// Blends the old x velocity with the paddle-derived one; at the default 1 the old x is
	/// discarded entirely.
	/// </summary>
	public float kPorcientoNuevoAngulo;
	
	public GameObject palaTocadora;
	
	public GameObject cajaTipo;
	
	public string nombreSuelo;
	
	private JuegoArkanoidControlador controladorArkanoid;
	
	private bool estoyMuerta;
	
	public AudioClip sonidoRebote1;
	
	public AudioClip sonidoRebote2;
	
	/// <summary>
	/// These are static, so every ball shares them, and aparecerBola and nuevaPelota overwrite
	/// velocidadEstandar for all instances.
	/// </summary>
	[NonSerialized]
	private static float velocidadInicial = 7;
	
	[NonSerialized]
	private static float velocidadEstandar = 7;
	
	[NonSerialized]
	private static float velocidadMaxima = 25;
	
	private Vector3 scalaInicial;
	
	private float kTiempoAparicion;
	
	public JuegoArkanoidPelota()
	{
		kMinVelocidadY = 3;
		kMaxVelocidadX = 8;
		kPorcientoNuevoAngulo = 1f;
		nombreSuelo = "Suelo";
		kTiempoAparicion = 0.6f;
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
	}
	
	/// <summary>
	/// Scales each component by target over current length: (3,4,0) with target 10 gives factor 2
	/// and (6,8,0).
	/// </summary>
	public virtual Vector3 mantenerMagnitud(Vector3 vector, float magnitudObjetivo)
	{
		Vector3 result;
		if (estoyMuerta)
		{
			result = Vector3.zero;
		}
		else if (vector.magnitude == 0)
		{
			result = Vector3.zero;
		}
		else
		{
			Vector3 escalado = vector;
			float factor = magnitudObjetivo / vector.magnitude;
			if (factor != 1)
			{
				escalado.x = vector.x * factor;
				escalado.y = vector.y * factor;
				escalado.z = vector.z * factor;
			}
			result = escalado;
		}
		return result;
	}
	
	public virtual void OnCollisionEnter(Collision CollisionInfo)
	{
		String nombre = CollisionInfo.gameObject.name;
		if (nombre == nombreSuelo)
		{
			estoyMuerta = true;
			controladorArkanoid.pelotaTocadoSuelo();
		}
	}
	
	/// <summary>
	/// While contact persists, x is forced to 1 or -1 toward the x=0 side, then rescaled so the
	/// push changes direction, not speed.
	/// </summary>
	public virtual void OnCollisionStay(Collision CollisionInfo)
	{
		if (!estoyMuerta)
		{
			Debug.Log("Estamos de colision");
			if (transform.position.x < 0)
			{
				Vector3 velocidad = rigidbody.velocity;
				velocidad.x = 1;
				rigidbody.velocity = velocidad;
			}
			else
			{
				Vector3 velocidad = rigidbody.velocity;
				velocidad.x = -1;
				rigidbody.velocity = velocidad;
			}
			rigidbody.velocity = mantenerMagnitud(rigidbody.velocity, velocidadEstandar);
		}
	}
	
	public virtual void OnCollisionExit(Collision CollisionInfo)
	{
		// With no contact points there is no hit position, so sound and velocity changes are
		// skipped.
		if (CollisionInfo.contacts.Length < 1)
		{
			return;
		}
		String nombre = CollisionInfo.gameObject.name;
		Vector3 puntoContacto = CollisionInfo.contacts[0].point;
		if (nombre == palaTocadora.name)
		{
			Boo.Lang.Hash sonido = new Boo.Lang.Hash
			{
				{"audioclip", sonidoRebote1},
				{"pitch", 1f + UnityEngine.Random.Range(-0.1f, 0.1f)},
				{"volume", 0.9f}
			};
			iTween.Stab(gameObject, sonido);
			controladorArkanoid.palaTocada();
			float desplazamiento = puntoContacto.x - CollisionInfo.gameObject.transform.position.x;
			// Maps the hit to -1 at the paddle's left edge, 0 at its centre and 1 at its right
			// edge: width 4, hit 1 right of centre gives 0.5, so nuevaX is 8 × 0.5 = 4 with
			// defaults.
			float posicionEnPala = 2 * (desplazamiento / CollisionInfo.gameObject.collider.bounds.size.x);
			float nuevaX = rigidbody.velocity.x * (1 - kPorcientoNuevoAngulo) + kMaxVelocidadX * posicionEnPala * kPorcientoNuevoAngulo;
			Vector3 velocidad = rigidbody.velocity;
			velocidad.x = nuevaX;
			rigidbody.velocity = velocidad;
		}
		else
		{
			Boo.Lang.Hash sonido = new Boo.Lang.Hash
			{
				{"audioclip", sonidoRebote2},
				{"pitch", 1f + UnityEngine.Random.Range(-0.1f, 0.3f)},
				{"volume", 0.9f}
			};
			iTween.Stab(transform.parent.gameObject, sonido);
		}
		// Example with minimum 3: y of 1 becomes 3, y of -1 becomes -3, and y of 0 becomes +3.
		if (!(Mathf.Abs(rigidbody.velocity.y) >= kMinVelocidadY))
		{
			if (!(rigidbody.velocity.y >= 0))
			{
				Vector3 velocidad = rigidbody.velocity;
				velocidad.y = -kMinVelocidadY;
				rigidbody.velocity = velocidad;
			}
			else
			{
				Vector3 velocidad = rigidbody.velocity;
				velocidad.y = kMinVelocidadY;
				rigidbody.velocity = velocidad;
			}
		}
		// Rescaling after the adjustments keeps the overall speed fixed at the level's value.
		rigidbody.velocity = mantenerMagnitud(rigidbody.velocity, velocidadEstandar);
		// A box is any object whose name starts with cajaTipo's name; its coroutine runs on the
		// controller.
		if (nombre.Length >= cajaTipo.name.Length && nombre.Substring(0, cajaTipo.name.Length) == cajaTipo.name)
		{
			controladorArkanoid.StartCoroutine_Auto(controladorArkanoid.cajaTocada(CollisionInfo.gameObject));
		}
	}
	
	public virtual void Awake()
	{
		controladorArkanoid = (JuegoArkanoidControlador)FindObjectOfType(typeof(JuegoArkanoidControlador));
		// Stored so each respawn restores the size before the scale-in tween runs.
		scalaInicial = transform.localScale;
	}
	
	public virtual void aparecerBola(int nivelActual)
	{
		rigidbody.Sleep();
		// Level 10 gives 7 + 2 = 9; the cap of 25 is reached at level 90.
		velocidadEstandar = velocidadInicial + nivelActual * 0.2f;
		if (!(velocidadEstandar <= velocidadMaxima))
		{
			velocidadEstandar = velocidadMaxima;
		}
		Debug.Log((RuntimeServices.op_Addition("La bola tiene una velocidad de ", velocidadEstandar)));
		controladorArkanoid.estadoJuego = EEstadoJuego.ApareciendoBola;
		transform.localScale = scalaInicial;
		// The fade runs 0.1 s longer than the scale-in.
		FadeSpriteAlpha.Do((SpriteRoot)gameObject.GetComponent("SpriteRoot")
			, EZAnimation.ANIM_MODE.To
			, new Color(0f, 0f, 0f, 0f)
			, new Color(1f, 1f, 1f, 1f)
			, new EZAnimation.Interpolator(EZAnimation.expOut)
			, kTiempoAparicion + 0.1f
			, 0f
			, null
			, null);
		// The oncomplete callback is called by method name, so renaming golpeInicial stops the
		// launch.
		iTween.ScaleFrom(gameObject
			, new Boo.Lang.Hash
			{
				{"scale", Vector3.zero},
				{"time", kTiempoAparicion},
				{"easetype", iTween.EaseType.easeOutBack},
				{"oncomplete", "golpeInicial"}
			});
	}
	
	public virtual void golpeInicial()
	{
		estoyMuerta = false;
		collider.enabled = true;
		rigidbody.WakeUp();
		Vector3 velocidad = rigidbody.velocity;
		velocidad.x = velocidadEstandar / 2;
		velocidad.y = velocidadEstandar;
		rigidbody.velocity = velocidad;
		// Launch starts at (s/2, s), with x flipped if the paddle is moving; s = 7 gives (3.5, 7),
		// rescaled to about (3.13, 6.26).
		if (palaTocadora.rigidbody.velocity.x != 0)
		{
			velocidad.x = -velocidad.x;
			rigidbody.velocity = velocidad;
		}
		rigidbody.velocity = mantenerMagnitud(rigidbody.velocity, velocidadEstandar);
		controladorArkanoid.estadoJuego = EEstadoJuego.Jugando;
	}
	
	public virtual void nuevaPelota(int nivelActual)
	{
		// Adds a whole unit per level with no cap, unlike aparecerBola, then hands over to the
		// controller.
		velocidadEstandar = velocidadInicial + nivelActual;
		controladorArkanoid.nuevaPelota(nivelActual);
	}
}
