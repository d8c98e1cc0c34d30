/*
 * Builds a track from a string of piece codes by spawning piece prefabs and chaining each one onto
 * the "locator1" child of the piece before it. The component also runs in edit mode, so setting
 * geraPista makes Update start GeraPista, which spawns one piece per frame under a fresh
 * Paidetodos container and tracks the x/z bounds. GeraPista then re-pivots the track about its
 * centre through centro and fits the camera with cameraDeslocamentoSize. GeraPistaForMenu builds
 * the same chain in a single frame from largadapivo. Paidetodos owns every spawned piece, so
 * destroying it clears the track, and largadapivo is moved out of it before that happens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MontaPista : MonoBehaviour {

	/// <summary>
	/// Update starts GeraPista when this is true and pistaTracado is not empty, then clears it, so
	/// each toggle builds once.
	/// </summary>
	public bool geraPista = false;
	public string pistaTracado = " ";
	public ListaPecas pecas;
	public GameObject[] pecascolocadas;
	public GameObject Paidetodos; 
	/// <summary>
	/// Pose where the next piece spawns; each placed piece advances it to the world pose of its
	/// locator1 child.
	/// </summary>
	public Quaternion rotatione = new Quaternion();
	public Vector3 positione = new Vector3();
	Vector3 posicaoinicial = new Vector3(0.0f,0.0f,0.0f); 
	Vector3 rotacaoinicial = new Vector3(0.0f,0.0f,0.0f);
	public Vector3 angulo = Vector3.zero; 
	public Transform largadapivo;
	private Transform child;
	public Transform centro;
	/// <summary>
	/// Recorded in Start; after a build GeraPista moves centro here, so the finished track returns
	/// to where this object began.
	/// </summary>
	public Vector3 startPos;
	public Camera cameraPista;
	public GameObject cameraPistaGameObject;
	public GameObject montaPistaCentro;
	public float sizeCameraDinamico;
	public Transform maxX;
	public Transform minX;



	// Use this for initialization
	void Start () {
		startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (pistaTracado != string.Empty && geraPista) {
            StartCoroutine(GeraPista());
			geraPista = false;
		}
	}
	
	public IEnumerator GeraPista() {
		// A previous build leaves this object parented to centro, so it is detached and zeroed
		// before the new track is laid out from the origin.
		transform.parent = null;
		
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.Euler(0,0,0);
		centro.rotation = Quaternion.Euler(0,0,0);

		if (Paidetodos) DestroyImmediate(Paidetodos);
		
		// All four limits start at 0 because the position was just zeroed. The positive limits
		// therefore stay at 0 or above and the negative ones at 0 or below, which
		// cameraDeslocamentoSize relies on.
		float limitexp = transform.position.x;
		float limitexn = transform.position.x;
		float limitezp = transform.position.y;
		float limitezn = transform.position.y;

		Paidetodos = new GameObject("Paidetodos");
		Paidetodos.layer = gameObject.layer;
		int[] pistavec = PlayerPrefsX.ConvertStringtoIntArray(pistaTracado);
		positione = transform.position;
		rotatione = transform.rotation;

		cameraDeslocamentoSize(limitezp, limitezn, limitexp, limitexn);

		centro.gameObject.layer = gameObject.layer;

		for (int i = 0; i < pistavec.Length; i++) {
			if (pecas[pistavec[i]]) {
				pecascolocadas[i] = Instantiate(pecas[pistavec[i]],positione,rotatione) as GameObject;
				pecascolocadas[i].name = pecascolocadas[i].name + i.ToString();
				
				// Piece code 10 pins its joint2 child to the parent of largadapivo with zero
				// rotation before the chain continues.
				if (pistavec[i] == 10) 
				{
					child = pecascolocadas[i].transform.FindChild("joint2").transform;
					child.position = largadapivo.parent.position;
					child.transform.rotation = Quaternion.Euler(rotacaoinicial);
					positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;
				}
				
				if (pecascolocadas[i].transform.position.x > limitexp)
				{
					limitexp = pecascolocadas[i].transform.position.x;
				}
				if (pecascolocadas[i].transform.position.x < limitexn)
				{
					limitexn = pecascolocadas[i].transform.position.x;
				}
				if (pecascolocadas[i].transform.position.z > limitezp)
				{
					limitezp = pecascolocadas[i].transform.position.z;
				}
				if (pecascolocadas[i].transform.position.z < limitezn)
				{
					limitezn = pecascolocadas[i].transform.position.z;
				}

				//Para montar a pista a partir da última posição	
				positione = pecascolocadas[i].transform.Find("locator1").transform.position;
				
				// Verificar se o Locator Existe
				if (pecascolocadas[i].transform.Find("locator1") != null)
				{
					// The next piece takes locator1's world rotation, so turns add up along the
					// chain.
					angulo = pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
					rotatione = Quaternion.Euler(angulo);
				}
			}

			pecascolocadas[i].transform.parent = Paidetodos.transform;		
			SetLayerRecursively(pecascolocadas[i],gameObject.layer);
			// Yields after each code, so a track of N codes takes N frames to appear.
			yield return null;
		}
		// centro is placed at the middle of the x/z bounds before this object is parented to it,
		// so centro's later move and 90° turn pivot the whole track about its middle. With x
		// limits 100/-40 and z limits 60/-20, centro goes to (30, 0, 20).
		centro.position = new Vector3((limitexp + limitexn) / 2.0f, 0, (limitezp + limitezn) / 2.0f);
		Paidetodos.transform.parent = transform;
		centro.parent = null;
		transform.parent = centro;
		centro.position = startPos;
		centro.rotation = Quaternion.Euler(0, 90, 0);

		cameraDeslocamentoSize(limitezp, limitezn, limitexp, limitexn);
		
		yield return null;
	}
	
	public IEnumerator GeraPistaForMenu() {
		if (Paidetodos) {
			// During a menu build largadapivo sits inside Paidetodos, so it is moved back first;
			// otherwise DestroyImmediate would remove it along with the container.
			largadapivo.transform.parent = transform;
			largadapivo.transform.localPosition = Vector3.zero;
			DestroyImmediate(Paidetodos);
		}
		
		float limitexp = transform.position.x;
		float limitexn = transform.position.x;
		
		float limiteyp = transform.position.y;
		float limiteyn = transform.position.y;
		Paidetodos = new GameObject("Paidetodos");
		Paidetodos.layer = gameObject.layer;

        // The container gets its TrackPreviewManager offset before any piece spawns, and
        // largadapivo moves with it, so the chain starts from the offset pivot.
        Paidetodos.transform.localPosition = Vector3.zero;
        Paidetodos.transform.parent = transform;
        largadapivo.transform.parent = Paidetodos.transform;
        Paidetodos.transform.localPosition = TrackPreviewManager.Instance.centralizePaiDeTodos();

		int[] pistavec = PlayerPrefsX.ConvertStringtoIntArray(pistaTracado);
		positione = largadapivo.position;
		rotatione = largadapivo.rotation;
		
		
		// This loop never yields, so the whole preview is built in one frame.
		for (int i = 0; i < pistavec.Length; i++) 
		{
			if (pecas[pistavec[i]]) {
				pecascolocadas[i] = Instantiate(pecas[pistavec[i]],positione,rotatione) as GameObject;
				pecascolocadas[i].name = pecascolocadas[i].name + i.ToString();
				
				if (pistavec[i] == 10) 
				{
					child = pecascolocadas[i].transform.FindChild("joint2").transform;
					child.position = largadapivo.position;
					positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;
				}
				
				if (pecascolocadas[i].transform.position.x > limitexp)
				{
					maxX.position = pecascolocadas[i].transform.position;
					limitexp = pecascolocadas[i].transform.position.x;
					
				}
				if (pecascolocadas[i].transform.position.x < limitexn)
				{
					minX.position = pecascolocadas[i].transform.position;
					limitexn = pecascolocadas[i].transform.position.x;
				}
				if (pecascolocadas[i].transform.position.y > limiteyp)
				{
					limiteyp = pecascolocadas[i].transform.position.y;
				}
				if (pecascolocadas[i].transform.position.y < limiteyn)
				{
					limiteyn = pecascolocadas[i].transform.position.y;
				}
				
				//Para montar a pista a partir da última posição	
				positione = pecascolocadas[i].transform.Find("locator1").transform.position;			
				
				// Verificar se o Locator Existe
				if (pecascolocadas[i].transform.Find("locator1") != null)
				{
					angulo = pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
					rotatione = Quaternion.Euler(angulo);
				}
			}
			
			pecascolocadas[i].transform.parent = Paidetodos.transform;		
			SetLayerRecursively(pecascolocadas[i],gameObject.layer);

		}

		yield return null;
	}

	/// <summary>
	/// Moves the camera to the middle of the bounds relative to montaPistaCentro. With the positive
	/// limits at 0 or above and the negative ones at 0 or below, each offset equals the midpoint: z
	/// limits 100 and -40 give a half-span of 70 and an offset of 70 - 40 = 30. The z offset is
	/// added to local x, and the x offset, with its sign flipped, is added to local z. The
	/// orthographic size changes only when the z half-span exceeds 124; at 248 it becomes twice
	/// sizeCameraDinamico.
	/// </summary>
	public void cameraDeslocamentoSize(float limitezp, float limitezn, float limitexp, float limitexn)
	{
		if (cameraPistaGameObject != null) 
		{
			float temp_ZpZn = (Mathf.Abs(limitezp) + Mathf.Abs(limitezn)) / 2;
			float temp_CameraDeslocamentoZ = 0;
			if (Mathf.Abs(limitezp) > Mathf.Abs(limitezn)) {
				temp_CameraDeslocamentoZ = temp_ZpZn - Mathf.Abs(limitezn);
			} else if (Mathf.Abs(limitezp) < Mathf.Abs(limitezn)) {
				temp_CameraDeslocamentoZ = (-1 * (temp_ZpZn - Mathf.Abs(limitezp)));
			}
			
			float temp_XpXn = (Mathf.Abs(limitexp) + Mathf.Abs(limitexn)) / 2;
			float temp_CameraDeslocamentoX = 0;
			if (Mathf.Abs(limitexp) > Mathf.Abs(limitexn)) {
				temp_CameraDeslocamentoX = (-1 * (temp_XpXn - Mathf.Abs(limitexn)));
			} else if (Mathf.Abs(limitexp) < Mathf.Abs(limitexn)) {
				temp_CameraDeslocamentoX = temp_XpXn - Mathf.Abs(limitexp);
			}
			
			cameraPistaGameObject.transform.localPosition = new Vector3(montaPistaCentro.transform.position.x + temp_CameraDeslocamentoZ, montaPistaCentro.transform.position.y, montaPistaCentro.transform.position.z + temp_CameraDeslocamentoX);
			float temp_sizeCameraDinamico = sizeCameraDinamico;
			
			if (temp_ZpZn > 124)
			{
				float tempCameraSize;
				tempCameraSize = temp_sizeCameraDinamico * temp_ZpZn / 124;
				cameraPista.orthographicSize = tempCameraSize;			
			}
		}
	}

	/// <summary>
	/// Places centro at this object's position with x replaced by the midpoint of the x limits; it
	/// does nothing when no track container exists.
	/// </summary>
	public void returnTrackCenter(float limiteyp, float limiteyn,float limitexp, float limitexn)
	{
		if (Paidetodos != null)
		{
			float resultX = (limitexp + limitexn) / 2;
			float resultZ = (limiteyp + limiteyn) / 2;
			
			Vector3 tmp = transform.position;
			tmp.x = resultX;
			centro.position = tmp;
			
		}
	}

	public void DestroiPista() 
	{
		largadapivo.transform.parent = transform;
		if (Paidetodos) DestroyImmediate(Paidetodos);
	}
	
	/// <summary>
	/// Recurses depth-first, so every descendant of a piece ends up on this object's layer.
	/// </summary>
	void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;
		
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
}
