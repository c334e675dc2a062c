using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class JuegoArkanoidPelota : MonoBehaviour
{
	public float kMinVelocidadY;
	
	public float kMaxVelocidadX;
	
	public float kPorcientoNuevoAngulo;
	
	public GameObject palaTocadora;
	
	public GameObject cajaTipo;
	
	public string nombreSuelo;
	
	private JuegoArkanoidControlador controladorArkanoid;
	
	private bool estoyMuerta;
	
	public AudioClip sonidoRebote1;
	
	public AudioClip sonidoRebote2;
	
	/// <summary>
	/// Static, so speed set for one ball is shared by every ball.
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
	
	public virtual Vector3 mantenerMagnitud(Vector3 vector, float magnitudObjetivo)
	{
		Vector3 result;
		// A dead ball, or one with zero velocity that has no direction to scale, yields zero
		// instead.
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
			Vector3 vector2 = vector;
			// Scale factor to bring the length to magnitudObjetivo; e.g. length 5 toward 7 gives
			// 1.4, so (3,4,0) becomes (4.2,5.6,0).
			float single = magnitudObjetivo / vector.magnitude;
			if (single - 1 != 0)
			{
				vector2.x = vector.x * single;
				vector2.y = vector.y * single;
				vector2.z = vector.z * single;
			}
			result = vector2;
		}
		return result;
	}
	
	public virtual void OnCollisionEnter(Collision CollisionInfo)
	{
		String text1 = CollisionInfo.gameObject.name;
		if (text1 == nombreSuelo)
		{
			estoyMuerta = true;
			controladorArkanoid.pelotaTocadoSuelo();
		}
	}
	
	public virtual void OnCollisionStay(Collision CollisionInfo)
	{
		if (!estoyMuerta)
		{
			Debug.Log("Estamos de colision");
			int num1;
			Vector3 vector1;
			int num3;
			Vector3 vector2;
			// While contact persists, x is forced to +1 on the left half and -1 on the right,
			// pushing the ball toward the centre before its speed is restored.
			if (transform.position.x < 0)
			{
				num1 = 1;
				vector1 = rigidbody.velocity;
				float single1;
				vector1.x = single1 = num1;
				Vector3 vector3;
				rigidbody.velocity = vector3 = vector1;
			}
			else
			{
				num3 = -1;
				vector2 = rigidbody.velocity;
				float single3;
				vector2.x = single3 = num3;
				Vector3 vector4;
				rigidbody.velocity = vector4 = vector2;
			}
			rigidbody.velocity = mantenerMagnitud(rigidbody.velocity, velocidadEstandar);
		}
	}
	
	public virtual void OnCollisionExit(Collision CollisionInfo)
	{
		if (((System.Array)CollisionInfo.contacts).Length < 1)
		{
			return;
		}
		String text1 = CollisionInfo.gameObject.name;
		Vector3 vector1 = CollisionInfo.contacts[0].point;
		if (text1 == palaTocadora.name)
		{
			GameObject gameObject1 = gameObject;
			Boo.Lang.Hash hash1 = new Boo.Lang.Hash
			{
				{"audioclip", sonidoRebote1},
				{"pitch", 1f + UnityEngine.Random.Range(-0.1f, 0.1f)},
				{"volume", 0.9f}
			};
			iTween.Stab(gameObject1, hash1);
			controladorArkanoid.palaTocada();
			// Contact offset from the paddle centre, doubled over the paddle width: about -1 at
			// the left edge, 0 at the centre, +1 at the right.
			float single1 = vector1.x - CollisionInfo.gameObject.transform.position.x;
			float single2 = 2 * (single1 / CollisionInfo.gameObject.collider.bounds.size.x);
			// Mixes the old x speed with the paddle-derived one by kPorcientoNuevoAngulo; at 1 the
			// old x is dropped, so a hit 0.5 right of centre with kMaxVelocidadX 8 gives x = 8.
			float single3 = rigidbody.velocity.x * (1 - kPorcientoNuevoAngulo) + kMaxVelocidadX * single2 * kPorcientoNuevoAngulo;
			Vector3 vector2 = rigidbody.velocity;
			float single4;
			vector2.x = single4 = single3;
			Vector3 vector3;
			rigidbody.velocity = vector3 = vector2;
		}
		else
		{
			GameObject gameObject2 = transform.parent.gameObject;
			Boo.Lang.Hash hash2 = new Boo.Lang.Hash
			{
				{"audioclip", sonidoRebote2},
				{"pitch", 1f + UnityEngine.Random.Range(-0.1f, 0.3f)},
				{"volume", 0.9f}
			};
			iTween.Stab(gameObject2, hash2);
		}
		// Raises |y| to kMinVelocidadY while keeping its sign, so the ball cannot settle into
		// near-horizontal bounces; y of exactly 0 goes upward.
		if (!(Mathf.Abs(rigidbody.velocity.y) >= kMinVelocidadY))
		{
			if (!(rigidbody.velocity.y >= 0))
			{
				float single5 = -kMinVelocidadY;
				Vector3 vector4 = rigidbody.velocity;
				float single6;
				vector4.y = single6 = single5;
				Vector3 vector5;
				rigidbody.velocity = vector5 = vector4;
			}
			else
			{
				float single7 = kMinVelocidadY;
				Vector3 vector6 = rigidbody.velocity;
				float single8;
				vector6.y = single8 = single7;
				Vector3 vector7;
				rigidbody.velocity = vector7 = vector6;
			}
		}
		// Renormalised after the x and y edits so the speed stays velocidadEstandar whatever those
		// changes did.
		rigidbody.velocity = mantenerMagnitud(rigidbody.velocity, velocidadEstandar);
		// Box hits are matched by name prefix, so cajaTipo's name must start the name of every box
		// instance.
		if (text1.Length >= cajaTipo.name.Length && text1.Substring(0, cajaTipo.name.Length) == cajaTipo.name)
		{
			controladorArkanoid.StartCoroutine_Auto(controladorArkanoid.cajaTocada(CollisionInfo.gameObject));
		}
	}
	
	public virtual void Awake()
	{
		controladorArkanoid = (JuegoArkanoidControlador)FindObjectOfType(typeof(JuegoArkanoidControlador));
		scalaInicial = transform.localScale;
	}
	
	public virtual void aparecerBola(int nivelActual)
	{
		rigidbody.Sleep();
		// Speed rises by 0.2 per level and is capped at velocidadMaxima; e.g. level 10 gives 7 + 2
		// = 9.
		velocidadEstandar = velocidadInicial + nivelActual * 0.2f;
		if (!(velocidadEstandar <= velocidadMaxima))
		{
			velocidadEstandar = velocidadMaxima;
		}
		Debug.Log((RuntimeServices.op_Addition("La bola tiene una velocidad de ", velocidadEstandar)));
		controladorArkanoid.estadoJuego = EEstadoJuego.ApareciendoBola;
		transform.localScale = scalaInicial;
		Vector3 vector1 = Vector3.zero;
		FadeSpriteAlpha.Do((SpriteRoot)gameObject.GetComponent("SpriteRoot")
			, EZAnimation.ANIM_MODE.To
			, new Color(0f, 0f, 0f, 0f)
			, new Color(1f, 1f, 1f, 1f)
			, new EZAnimation.Interpolator(EZAnimation.expOut)
			, kTiempoAparicion + 0.1f
			, 0f
			, null
			, null);
		// golpeInicial runs once this scale-in ends, so play starts only after the appearance
		// animation.
		iTween.ScaleFrom(gameObject
			, new Boo.Lang.Hash
			{
				{"scale", vector1},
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
		// Launch vector is (v/2, v) before being rescaled to length v.
		float single1 = velocidadEstandar / 2;
		Vector3 vector1 = rigidbody.velocity;
		float single2;
		vector1.x = single2 = single1;
		Vector3 vector2;
		rigidbody.velocity = vector2 = vector1;
		float single3 = velocidadEstandar;
		Vector3 vector3 = rigidbody.velocity;
		float single4;
		vector3.y = single4 = single3;
		Vector3 vector4;
		rigidbody.velocity = vector4 = vector3;
		// When the paddle has any x velocity at launch, the starting x direction is flipped.
		if (palaTocadora.rigidbody.velocity.x - 0 != 0)
		{
			float single5 = -rigidbody.velocity.x;
			Vector3 vector5 = rigidbody.velocity;
			float single6;
			vector5.x = single6 = single5;
			Vector3 vector6;
			rigidbody.velocity = vector6 = vector5;
		}
		rigidbody.velocity = mantenerMagnitud(rigidbody.velocity, velocidadEstandar);
		controladorArkanoid.estadoJuego = EEstadoJuego.Jugando;
	}
	
	public virtual void nuevaPelota(int nivelActual)
	{
		// Unlike aparecerBola, this adds a whole unit per level with no cap.
		velocidadEstandar = velocidadInicial + nivelActual;
		controladorArkanoid.nuevaPelota(nivelActual);
	}
}
