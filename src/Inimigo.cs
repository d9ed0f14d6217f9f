/*
 * Chases the hero when near: each frame it reads the position Personagemfisica publishes in a
 * static field and steps toward it, and a hit from an object tagged Flecha destroys it.
 */
using UnityEngine;

[System.Serializable]
public class Inimigo : MonoBehaviour {
	public Vector3 distancia_heroi;
	public float velocidade_translate;
	public float distancia_minima;
	public float normX;
	public float normZ;
	// Use this for initialization
	void Start () {
		distancia_minima=10;
	}
	
	// Update is called once per frame
	void Update () {
		velocidade_translate = 6*Time.deltaTime;
		distancia_heroi = (Personagemfisica.posicao_heroi - transform.position);
		normX = distancia_heroi.x;
		normZ = distancia_heroi.z;

		if(normX<0)normX = -normX;
		if(normZ<0)normZ = -normZ;
		print(normX + " - "+normZ);

		// Both axis gaps must be under 10, a square rather than a circle: an offset of (3,0,-12)
		// leaves it still, and x and z each step 6 units per second.
		if((normX<distancia_minima)&&(normZ<distancia_minima)){
			if(distancia_heroi.x > 0)
				transform.Translate(velocidade_translate, 0,0);
			else
				transform.Translate(-velocidade_translate, 0,0);

			if(distancia_heroi.z > 0)
				transform.Translate(0,0,velocidade_translate);
			else
				transform.Translate(0,0,-velocidade_translate);

		}

	}

	void OnCollisionEnter( Collision collision ){
			if(collision.gameObject.tag == "Flecha")
			Destroy(gameObject);
	}
}
