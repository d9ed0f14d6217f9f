/*
 * Drives a physics player: Update latches mouse clicks and the L key into flags, and FixedUpdate
 * applies forces, spawns and throws balls, fades the sun and toggles the lantern, then clears the
 * flags. Collisions and triggers are matched by object name: touching a Bola starts carrying it,
 * Bonus and Bomba are consumed, Sala tints and lifts the player, and Portal and Portal2 teleport.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveFsica : MonoBehaviour {
	public int pontos;
	public Vector3 forca;
	public float forca_basica=50;
	public float forca_rotacao=90;
	public float velocidade_atual;
	public Light sol;
	public Light lanterna;
	public Color cor_verde;
	public bool desligando;
	public Material mat_novo;
	public GameObject obj_prefab;
	public GameObject obj_posaux;
	public bool carregando;
	public GameObject carregando_obj;
	/// <summary>
	/// Indexed by mouse button 0 to 2; set in Update, then read and cleared once per physics step.
	/// </summary>
	bool[] cliques = new bool[3];
	bool tecla_l;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Clicks and key presses last one rendered frame, so Update keeps them for the next physics step.
	void Update() {
		for(int i=0;i<3;i++) if(Input.GetMouseButtonDown(i)) cliques[i]=true;
		if(Input.GetKeyDown("l")) tecla_l=true;
	}
	
	void FixedUpdate() {
		// While carrying, the ball is pinned to obj_posaux each step with its velocities zeroed so
		// gravity and pushes do not pull it away; a left click releases and throws it, and if the
		// ball was destroyed, carrying stops.
		if(carregando){
			if(carregando_obj){
				carregando_obj.transform.position = obj_posaux.transform.position;
				carregando_obj.transform.rotation = transform.rotation;
				carregando_obj.rigidbody.velocity=Vector3.zero;
				carregando_obj.rigidbody.angularVelocity=Vector3.zero;
				if(cliques[0]){
					carregando=false;
					carregando_obj.rigidbody.AddRelativeForce(new Vector3(0,400,500));
				}
			} else {
				carregando=false;	
			}
		}
		GameObject obj_novo=null;
		
		// Button 2 spawns the prefab named Bola, which the collision handler later recognises for
		// pick-up; button 1 builds a bare sphere named Novo. Both may fire in the same step.
		if(cliques[2]){
			obj_novo = (GameObject)Instantiate(obj_prefab,obj_posaux.transform.position,transform.rotation);
			obj_novo.name="Bola";
			obj_novo.rigidbody.AddRelativeForce(new Vector3(0,400,500));
		}
		if(cliques[1]){
			obj_novo = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			obj_novo.transform.position = transform.position;
			// The sphere starts 2 units above the player.
			Vector3 posi = obj_novo.transform.position;
			posi.y += 2;
			obj_novo.transform.position=posi;
			obj_novo.transform.rotation = transform.rotation;
			obj_novo.name="Novo";
			obj_novo.renderer.material=mat_novo;
			obj_novo.AddComponent(typeof(Rigidbody));
			obj_novo.rigidbody.AddRelativeForce(new Vector3(0,400,500));
		}
		if(tecla_l){
			desligando=true;
		}
		if(desligando){
			// Fades by 0.1 per second of physics time, so from intensity 0.5 it reaches 0 in 5
			// seconds; desligando keeps the fade going after the key flag is cleared.
			sol.intensity -= 0.1f*Time.deltaTime;
			if(sol.intensity<=0){
				sol.intensity=0;
				desligando=false;	
			}			
		}
		
		if(tecla_l){
			if(lanterna.enabled == true) lanterna.enabled=false; else lanterna.enabled=true;
		}	
		
		velocidade_atual = rigidbody.velocity.magnitude;
		
		forca.x = Input.GetAxis("Horizontal") * forca_basica;
		forca.z = Input.GetAxis("Vertical") * forca_basica;
		
		Vector3 angulo = transform.eulerAngles;
		angulo.y += Input.GetAxis("Mouse X") * forca_rotacao * Time.deltaTime;
		transform.eulerAngles = angulo;
		
		rigidbody.AddRelativeForce(forca);	
		// Clearing here means each click or press acts on one step only; if no physics step runs
		// in a frame, the flags wait for the next one.
		Array.Clear(cliques, 0, cliques.Length);
		tecla_l = false;
	}
	
	void OnCollisionEnter( Collision colisao ){
		string nomeObjeto = colisao.gameObject.name;
		Debug.Log("Bateu: "+nomeObjeto);
		if(nomeObjeto=="Bola"){
			carregando=true;
			carregando_obj=colisao.gameObject;
		}
		if(nomeObjeto == "Bonus"){ 
			pontos+=10;
			Destroy(colisao.gameObject);
				
		}
		if(nomeObjeto=="Bomba"){
			rigidbody.AddRelativeForce(new Vector3(0,500,-400));
			Destroy(colisao.gameObject);
		}
		
		
	}
	
	void OnCollisionStay( Collision colisao ){
	}
	
	void OnCollisionExit( Collision colisao ){
		string nomeObjeto = colisao.gameObject.name;
		Debug.Log("Saiu de colisao:"+nomeObjeto);
	}
	
	void OnTriggerEnter( Collider colisao ){
		string nomeObjeto = colisao.gameObject.name;
		Debug.Log("Entrou em Trigger: "+nomeObjeto);
		if(nomeObjeto=="Sala"){
			sol.color= cor_verde;
			sol.intensity=2;
		}
		
		// Zeroing the velocities keeps the player from carrying momentum out of the portal.
		if(nomeObjeto=="Portal"){
			transform.position = new Vector3(-24,3,36);
			transform.eulerAngles = new Vector3(0,90,0);
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		if(nomeObjeto=="Portal2"){
			transform.position = new Vector3(24,3,-38);
			transform.eulerAngles = new Vector3(0,270,0);
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}

		
	}
	
	void OnTriggerStay( Collider colisao ){
		string nomeObjeto = colisao.gameObject.name;
		Debug.Log("ESTOU em Trigger: "+nomeObjeto);
		if(nomeObjeto == "Sala"){
		if(rigidbody.velocity.y < 5)
			rigidbody.AddForce(0,50,0);
		}
		
	}
	
	void OnTriggerExit( Collider colisao ){
		string nomeObjeto = colisao.gameObject.name;
		Debug.Log("SAIU do Trigger: "+nomeObjeto);
		if(nomeObjeto=="Sala"){
			sol.enabled = true;
			sol.intensity = 0.5f;
			sol.color = Color.white;
		}
		
	}
}
