using UnityEngine;

public class ColaParticulas : MonoBehaviour
{
	public Transform Particulas1, Particulas2, Particulas3;
	public int nParticulas;
	public float VelocidadParticulas;
	Transform[] Particulas;
	ParticleEmitter[] EmisorParticulas;
	
	float antZ;
	
	public void Start ()
	{
		// Only three trails are set in the inspector, so a larger count is held to three.
		nParticulas = Mathf.Min(nParticulas, 3);
		Particulas = new Transform[nParticulas];

		Particulas[0] = Particulas1;
		Particulas[1] = Particulas2;
		Particulas[2] = Particulas3;
		
		EmisorParticulas = new ParticleEmitter[nParticulas];
		
		for (int i=0;i<nParticulas;i++) 
		{
			EmisorParticulas[i]=(ParticleEmitter)Particulas[i].GetComponent(typeof(ParticleEmitter));
			EmisorParticulas[i].emit = false;
		}
		
		// Depth of the first emitter; every emitter is pinned to it because
		// ScreenToWorldPoint returns the camera's depth.
		antZ = Particulas1.position.z;

	}
		
	// Update is called once per frame
	public void Update ()
	{
		// Finger ids at or above nParticulas are ignored, so each finger maps to one emitter.
		foreach ( Touch touch in Input.touches )
			if ( touch.fingerId < nParticulas )
		{
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) 
			{
				EmisorParticulas[touch.fingerId].emit = false;
			} else 
			{
				Particulas[touch.fingerId].position=Camera.main.ScreenToWorldPoint(touch.position);
				Vector3 posicion = Particulas[touch.fingerId].position; posicion.z = antZ; Particulas[touch.fingerId].position = posicion;
				
				EmisorParticulas[touch.fingerId].emit = true;
			}
		}		
	}
}
