using UnityEngine;

[System.Serializable]
public class Arco : MonoBehaviour {
	public GameObject projetil;
	static public int total_flechas;
	public GUIText quant_flechas;
	// Use this for initialization
	void Start () { 
		// The arrow count is static, so every bow shares it, and it resets to 10 each time any
		// instance starts.
		total_flechas =10;
	}
	
	// Update is called once per frame
	void Update () {
		quant_flechas.text = "Quantidade de Flechas: "+total_flechas;
		// The shot is ignored at zero stock, so the count never goes below zero.
		if((Input.GetKeyDown ("i"))&&(total_flechas>0)){
			Instantiate (projetil, transform.position, transform.rotation);
			total_flechas--;
		}
			
	}
}
