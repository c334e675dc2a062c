using System.Collections;
using UnityEngine;

public class ControladorCreditos : MonoBehaviour
{
	public GameObject[] objetos;
	Vector3[] escalas;
	
	bool cajasCreadas = false;
	
	public GameObject cajaPrefab;
	public GameObject cajaContenedora;
	public GameObject contenedorCajas;
	
	public float k_delayInicial = 1f;
	public float k_delayEntreObjetos = 0.2f;
  public float kTiempoAparicion = 1f;
	public string NombreApp;
	
	
	
	public void Awake () {
		escalas = new Vector3[objetos.Length];
		int i=0;
		foreach (GameObject go in objetos) {
			if (go!=null) escalas[i++] = go.transform.localScale;
		}
	}
	
	
	//Inicio de la escena honde van apareciendo
	public void iniciar() {
		int i=0;
		foreach (GameObject go in objetos) {
			if (go!=null) {
				go.transform.localScale = escalas[i];
				iTween.ScaleFrom(go, iTween.Hash("scale", Vector3.zero, 
								"time", kTiempoAparicion,
								"delay", k_delayInicial + i*k_delayEntreObjetos,
								"easetype", iTween.EaseType.easeOutBack)
				);
				i++;
			}
		}
		if (!cajasCreadas) {
			crearCajas();
		}
		cajasCreadas=true;
		int j=i;

		//Cajitas 
		foreach(Transform t in contenedorCajas.transform) {
  		t.localScale = new Vector3(0.67f,0.67f,1f); 
			iTween.ScaleFrom(t.gameObject, iTween.Hash("scale", Vector3.zero, 
								"time", kTiempoAparicion/2,
								"delay", k_delayInicial + j*k_delayEntreObjetos + (i-j)*k_delayEntreObjetos/2,
								"easetype", iTween.EaseType.easeOutBack)
			);
			i++;
		}
	}
	
	public void terminar() {
		int i=0;
		foreach (GameObject go in objetos) {
			if (go!=null) {
				iTween.ScaleTo(go, iTween.Hash("scale", Vector3.zero, 
								"time", kTiempoAparicion/2,
								"delay", 0.1f + i*k_delayEntreObjetos/3,
								"easetype", iTween.EaseType.easeOutSine)
				);
				i++;
			}
		}
		foreach(Transform t in contenedorCajas.transform) {
			iTween.ScaleTo(t.gameObject, iTween.Hash("scale", Vector3.zero, 
							"time", kTiempoAparicion/3,
							"delay", 0.1f + i/2*k_delayEntreObjetos/4,
							"easetype", iTween.EaseType.easeOutSine)
			);	
			i++;
		}
	}
	

	public void crearCajas() {
		Vector3 pos = cajaContenedora.transform.position;
		float antY = cajaContenedora.transform.position.y;
		
		pos.x -= cajaContenedora.transform.lossyScale.x/2;
		float incrementoX = cajaContenedora.transform.lossyScale.x/12;
		
		pos.x+=incrementoX/2;
		CambiaAnimSprite cambiaspr=null;
		GameObject gocaja=null;
		Transform tcaja=null;
		float antX = pos.x;	
		
		for (int j=0;j<1;j++) {
			pos.x = antX;
			for (int i=0;i<12;i++) {
				
				pos.y = antY;
			
				tcaja = PoolManager.Pools["Cajas"].Spawn(cajaPrefab.transform);
				gocaja= tcaja.gameObject;
				
				tcaja.position = pos;
				tcaja.rotation = Quaternion.identity;
				gocaja.name = "Caja"+i;
				cambiaspr = (CambiaAnimSprite) gocaja.GetComponent("CambiaAnimSprite");
				cambiaspr.cambiarFrame(i);
			
				pos.x+=incrementoX;
				
				//le decimos que estan en el Manager de las cajas
				gocaja.transform.parent = contenedorCajas.transform;
			
			}
		}
	}

	
	public IEnumerator tratarToque(Vector3 pos, int num) {
		LayerMask capaMascara = (1 << LayerMask.NameToLayer("Botadores"));
		RaycastHit hit = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit, 100, capaMascara)) {
			GameObject objeto = hit.transform.gameObject;

			string suffix = "";
		  	#if UNITY_IPHONE
			suffix = "IPHONE" ;
			#endif
			#if UNITY_ANDROID
			suffix = "ANDROID" ; 
			#endif	
			#if UNITY_WEBPLAYER
			suffix = "WEB" ; 
			#endif	
			#if UNITY_STANDALONE_OSX
			suffix = "OSX" ; 
			#endif	
			#if UNITY_EDITOR
			suffix = "EDITOR" ; 
			#endif	
			#if UNITY_WEBGL
			suffix = "WEBGL" ; 
			#endif	
			
			//log bit.ly d funciones
			var queryString="&nombre="+WWW.EscapeURL(objeto.name) + "&platform="+suffix + "&idioma="+WWW.EscapeURL(Application.systemLanguage.ToString()) +"&producto="+WWW.EscapeURL(NombreApp);
	
			yield return new WaitForSeconds(1.0f);
			
			if (objeto.name=="IconoPlay") 
				Application.OpenURL("http://www.links.example/links/ks.php?id=2" + queryString);
		 	else if (objeto.name=="IconoAmazon") 
				Application.OpenURL("http://www.links.example/links/ks.php?id=6" + queryString);
		 	else if (objeto.name=="IconoStore") 
				Application.OpenURL("http://www.links.example/links/ks.php?id=3" + queryString);
		 	else if (objeto.name=="IconoFacebook") 
				Application.OpenURL("http://www.links.example/links/ks.php?id=1" + queryString);
		 	else if (objeto.name=="IconoBelreFen") 
				Application.OpenURL("http://www.links.example/links/ks.php?id=4" + queryString);
		 	else if (objeto.name.StartsWith("Caja"))
				Application.OpenURL("http://www.links.example/links/ks.php?id=5" + queryString);
			Debug.Log("Sufijo:" + queryString);
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		foreach ( Touch touch in Input.touches )
			if (touch.phase == TouchPhase.Began)
				StartCoroutine(tratarToque(touch.position, touch.fingerId));
		
		if (Input.touchCount == 0 && Input.GetMouseButtonDown(0)) {
			StartCoroutine(tratarToque(Input.mousePosition, 0));		
		}
	}
	
}
