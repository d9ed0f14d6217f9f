/*
 * Moves the object with the arrow keys by writing its world position directly, velocidade units
 * per second on x and z, and records where it started.
 */
using UnityEngine;

[System.Serializable]
public class Personagem : MonoBehaviour {
	public int velocidade=12;
	public Vector3 pos_inicial;
	
	public Vector3 forca;
	public float forca_basica=50;
	public float velocidade_atual;
	
	
	// Use this for initialization
	void Start () {
		pos_inicial = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Each held arrow adds its own step, so two keys move diagonally and opposite keys cancel;
		// at velocidade 12, a 0.02 second frame moves 0.24 units.
		if (Input.GetKey (KeyCode.RightArrow)){
			float velx = velocidade*Time.deltaTime;
			Vector3 novopos = transform.position;
			novopos.x += velx;
			transform.position = novopos;
				
		}
		if (Input.GetKey (KeyCode.LeftArrow)) {
			float velx = -velocidade*Time.deltaTime;
			Vector3 novopos = transform.position;
			novopos.x += velx;
			transform.position = novopos;
		}
		if (Input.GetKey (KeyCode.UpArrow)) {
			float velz = velocidade*Time.deltaTime;
			Vector3 novopos = transform.position;
			novopos.z += velz;
			transform.position = novopos;
		}
		if (Input.GetKey (KeyCode.DownArrow)) {
			float velz = -velocidade*Time.deltaTime;
			Vector3 novopos = transform.position;
			novopos.z += velz;
			transform.position = novopos;
		}
		forca.x = Input.GetAxis("Horizontal") * velocidade;
		forca.z = Input.GetAxis("Vertical") * velocidade;
	}
}
