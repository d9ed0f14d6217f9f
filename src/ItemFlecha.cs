using UnityEngine;

[System.Serializable]
public class ItemFlecha : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter( Collision collision ){
		if(collision.gameObject.tag == "Jogador") {
			// The pickup adds 5 to the shared stock with no upper limit.
			Arco.total_flechas+=5;
			Destroy(gameObject);
		}
	}
}
