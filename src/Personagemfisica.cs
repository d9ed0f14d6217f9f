/*
 * Moves the hero with w, s, a and d along its own axes at 8 units per second and turns it with j
 * and l at 15 degrees per second. It shows life on a GUIText and loses 10 life on each hit from an
 * object tagged Inimigo.
 */
using System;
using UnityEngine;
[Serializable]
public class Personagemfisica : MonoBehaviour {
	public float velocidadeFrente;
	public float velocidadeCima;
	public float velocidadeLado;
	public float velocidadeRotacao;
	public float velocidade_atual;
	public int heroi_life;
	public GUIText texto_vida;
	
	static public Vector3 posicao_heroi;
		
	// Use this for initialization
	void Start () {
		heroi_life = 50;	
	}
	
	// Update is called once per frame
	void Update () {
		texto_vida.text = "Vida: "+heroi_life;
		velocidadeCima = 30*Time.deltaTime;
		velocidadeFrente = 8*Time.deltaTime;
		velocidadeLado = 8*Time.deltaTime;
		velocidadeRotacao = 15*Time.deltaTime;
		if(Input.GetKey("w"))
		{
		transform.Translate(0,0,velocidadeFrente);
		}
		if(Input.GetKey("s"))
		{
			transform.Translate(0,0,-velocidadeFrente);
		}
		if(Input.GetKey("a"))
		{
		transform.Translate(-velocidadeLado,0,0);
		}
		if(Input.GetKey("d"))
		{
			transform.Translate(velocidadeLado,0,0);
		}
		if(Input.GetKey("j"))
		{
		transform.Rotate(0,-velocidadeRotacao,0); 
		}
		if(Input.GetKey("l"))
		{
		transform.Rotate(0,velocidadeRotacao,0); 
		}
		// Stored after moving so Inimigo steers toward this frame's position; because the field is
		// static, one value is shared by all instances.
		posicao_heroi = transform.position;
	}
	void OnCollisionEnter( Collision collision ){
		if(collision.gameObject.tag == "Inimigo")
			heroi_life -=10;
	}
	public GameObject Obj_Mira;
	public GameObject obj_prefab;
}
