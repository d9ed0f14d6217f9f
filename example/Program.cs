// The host's part for the scripts in src/, on the stand-in engine in stubs/: it builds the scene in
// code, runs the frames of each typed line and prints what the screen shows; at the end of input,
// each script's public fields. The scripts' logs go to standard error.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Builds one scene through Demo, then runs each input line as a batch of frames and prints the
// screen after it. Demo's constructor first resets the engine's static state, so every Demo starts
// empty at frame 0. Objects built here, except the two taken out by Prefab, enter the live list
// when the first frame starts. The invariant culture keeps '.' as the decimal point both when mx=
// values are parsed and when positions and intensities are printed.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var demo = new Demo();
for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(demo.Run(line));
Console.WriteLine(demo.Inspector());

public class Demo {
	public Personagemfisica heroi;
	public Arco arco;
	public Inimigo inimigo;
	public ItemFlecha item;
	public Personagem personagem;
	public MoveFsica jogador;

	public Demo() {
		Engine.Reset();
		// The hero is tagged "Jogador", which is also the name, but not the tag, of the physics
		// player built below.
		var hero = Thing("Heroi", 0, 0, 0, "Jogador");
		heroi = hero.AddComponent<Personagemfisica>();
		heroi.texto_vida = hero.AddComponent<GUIText>();
		// Prefab takes the arrow out of the joining list, so the template itself never runs
		// scripts or touches anything; Instantiate copies its components, including the 0.2
		// collider, into each clone.
		var arrow = Engine.Prefab(Thing("Flecha", 0, 0, 0, "Flecha", 0.2f));
		arrow.AddComponent<Flecha>();
		arrow.AddComponent<Rigidbody>();
		var bow = new GameObject("Arco");
		// The parent is set before the position because the position setter stores an offset from
		// the parent, so the bow stays 1 unit along the hero's local z and turns with it.
		bow.transform.parent = hero.transform;
		bow.transform.position = new Vector3(0, 0, 1);
		arco = bow.AddComponent<Arco>();
		arco.quant_flechas = bow.AddComponent<GUIText>();
		arco.projetil = arrow;
		inimigo = Thing("Inimigo", 0, 0, 12, "Inimigo").AddComponent<Inimigo>();
		item = Thing("ItemFlecha", -3, 0, 0).AddComponent<ItemFlecha>();
		personagem = Thing("Personagem", 5, 0, -5).AddComponent<Personagem>();

		var player = Thing("Jogador", 50, 0, 0);
		player.AddComponent<Rigidbody>();
		jogador = player.AddComponent<MoveFsica>();
		jogador.sol = new GameObject("Sol").AddComponent<Light>();
		jogador.sol.intensity = 0.5f;
		jogador.lanterna = new GameObject("Lanterna").AddComponent<Light>();
		jogador.lanterna.enabled = false;
		jogador.cor_verde = new Color(0, 1, 0, 1);
		jogador.mat_novo = new Material { name = "Novo" };
		// This prefab shares the name "Bola" with the live ball below, but only the live one ever
		// appears in Engine.Live.
		jogador.obj_prefab = Engine.Prefab(Thing("Bola", 0, 0, 0));
		jogador.obj_prefab.AddComponent<Rigidbody>();
		jogador.obj_posaux = new GameObject("PosAux");
		jogador.obj_posaux.transform.parent = player.transform;
		jogador.obj_posaux.transform.position = new Vector3(50, 0, 2);
		Thing("Bola", 50, 0, 3).AddComponent<Rigidbody>();
		Thing("Bonus", 47, 0, 0);
		Thing("Bomba", 53, 0, 0);
		Thing("Sala", 50, 0, -6, size: 6, trigger: true);
		Thing("Portal", 50, 0, 10, size: 2, trigger: true);
		Thing("Portal2", -20, 3, 36, size: 2, trigger: true);
	}

	static GameObject Thing(string name, float x, float y, float z, string tag = "Untagged", float size = 1, bool trigger = false) {
		var thing = new GameObject(name) { tag = tag };
		thing.transform.position = new Vector3(x, y, z);
		var collider = thing.AddComponent<Collider>();
		collider.size = new Vector3(size, size, size);
		collider.isTrigger = trigger;
		return thing;
	}

	/// <summary>Runs one line: "[count] keys... buttons... mx=MouseX"; buttons press in the first frame only.</summary>
	public string Run(string line) {
		// A leading integer is the frame count and is removed; otherwise one frame runs. Of the
		// rest, words starting with a digit are mouse buttons, "mx=" words add up to the mouse X
		// move, and the other words without '=' are held keys: "3 w 0 mx=1" runs 3 frames holding
		// w, pressing button 0 and moving the mouse by 1.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		int count;
		if (words.Count > 0 && int.TryParse(words[0], out count)) words.RemoveAt(0); else count = 1;
		Input.Set(words.Where(w => !char.IsDigit(w[0]) && !w.Contains('=')),
			words.Where(w => char.IsDigit(w[0])).Select(int.Parse),
			words.Where(w => w.StartsWith("mx=")).Sum(w => float.Parse(w.Substring(3))));
		// The input set above stays for every frame of the batch, but Input.EndFrame empties the
		// buttons after the first frame, and a key counts as newly pressed only in the first
		// frame.
		for (int i = 0; i < count; i++) Engine.Frame();
		return Screen();
	}

	public string Screen() {
		var live = Engine.Live.ToList();
		var texts = live.Select(g => g.GetComponent<GUIText>()).Where(t => t != null).Select(t => t.text);
		var lights = live.Select(g => g.GetComponent<Light>()).Where(l => l != null)
			.Select(l => $"{l.gameObject.name}: {(l.enabled ? "on" : "off")} {l.intensity:F3} {l.color}");
		return $"frame {Engine.frame}\n  {string.Join(" | ", texts)}\n  {string.Join(" | ", lights)}\n"
			+ string.Join("\n", live.Select(g => $"  {g.name} {g.transform.position}"));
	}

	/// <summary>
	/// Takes only the first script of each live object and only the public fields its own class
	/// declares, so inherited fields such as enabled are not printed.
	/// </summary>
	public string Inspector() =>
		string.Join("\n", Engine.Live.Select(g => g.GetComponent<MonoBehaviour>()).Where(s => s != null).SelectMany(s =>
			s.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
				.Select(f => $"{s.GetType().Name}.{f.Name} = {Show(f.GetValue(s))}")));

	static object Show(object value) =>
		value is UnityEngine.Object o ? (!o ? "None" : o is Component c ? c.gameObject.name : o.name) : value ?? "None";
}
