using UnityEngine;

[System.Serializable]
public class Flecha : MonoBehaviour {
	public float velocidade_flecha;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This recomputes the step each frame: 30 units per second, about 0.5 units at 60 frames
		// per second.
		velocidade_flecha = 30*Time.deltaTime;
		transform.Translate(0,0,velocidade_flecha);
	}

	/// <summary>
	/// Any collision removes the arrow, including hits on walls or the hero.
	/// </summary>
	void OnCollisionEnter( Collision collision ){
		Destroy(gameObject);
	}
}
