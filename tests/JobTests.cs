// One test a job of ../shared/jobs.md, then the rules they rest on, on the example's scene. The
// scripts share statics, so the tests stay in this one class: they run one at a time, each on a new scene.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests {
	/// <summary>
	/// xUnit makes a new instance of the class for every test, so each test gets a freshly reset
	/// scene.
	/// </summary>
	readonly Demo d = new Demo();
	public JobTests() => Console.SetError(TextWriter.Null);
	/// <summary>
	/// New objects join Engine.Live only when a frame starts, so a clone is found only after one
	/// more Run; Last picks the newest object of that name.
	/// </summary>
	static GameObject Find(string name) => Engine.Live.Last(g => g.name == name);
	static void Place(Component c, float x, float y, float z) => c.transform.position = new Vector3(x, y, z);
	static string At(Component c) => c.transform.position.ToString();
	void Run(params string[] lines) { foreach (var line in lines) d.Run(line); }

	[Fact]
	public void HeroWalksTurnsAndPublishesItsPosition() {
		Run("10 w", "5 s", "10 d", "5 a", "10 j", "20 l");
		Assert.Equal("(0.80, 0.00, 0.80)", At(d.heroi));
		Assert.Equal(3, d.heroi.transform.eulerAngles.y, 3);
		Assert.Equal(At(d.heroi), Personagemfisica.posicao_heroi.ToString());
	}

	[Fact]
	public void HeroLosesTenOnEachNewEnemyTouchOnly() {
		Assert.Contains("Vida: 50", d.Run(""));
		Place(d.inimigo, 0, 0, 3);
		Assert.Contains("Vida: 40", d.Run("40"));
		Assert.True(d.inimigo.gameObject); // touched by the hero, not by an arrow
		// Moving the enemy away again ends the touch, so the next overlap is a new Enter: Touch
		// sends Enter only for pairs that did not overlap in the previous physics step.
		Place(d.inimigo, 0, 0, 3);
		Assert.Contains("Vida: 30", d.Run("40"));
	}

	[Fact]
	public void BowShootsAnArrowAlongItsFacing() {
		Assert.Contains("Quantidade de Flechas: 10", d.Run(""));
		// A yaw of 90 degrees turns the hero's +Z into +X, so the bow child, 1 unit along local z,
		// now sits at (1, 0, 0).
		d.heroi.transform.eulerAngles = new Vector3(0, 90, 0);
		Run("i");
		Assert.Contains("Quantidade de Flechas: 9", d.Run(""));
		var arrow = Find("Flecha(Clone)");
		Assert.Equal("(1.60, 0.00, 0.00)", At(arrow.transform));
		Assert.Equal("Flecha", arrow.tag);
	}

	[Fact]
	public void BowAtZeroStockDoesNotShoot() {
		Run("");
		// The first frame has already made every script's single Start call before the shared
		// static is changed.
		Arco.total_flechas = 0;
		Run("i");
		Assert.Contains("Quantidade de Flechas: 0", d.Run(""));
		Assert.DoesNotContain(Engine.Live, g => g.name == "Flecha(Clone)");
	}

	[Fact]
	public void ArrowFliesAndIsRemovedOnAnyTouch() {
		// The arrow's collider is 0.2 wide and the wall's 1, and Overlap compares twice the
		// distance with their sum of 1.2, so they touch once the arrow's z is within 0.6 of 4.
		var wall = new GameObject("Parede").AddComponent<Collider>();
		Place(wall, 0, 0, 4);
		Run("i", "");
		var arrow = Find("Flecha(Clone)");
		Run("");
		Assert.Equal("(0.00, 0.00, 2.20)", At(arrow.transform));
		Run("5");
		Assert.False(arrow);
		Assert.True(wall.gameObject);
	}

	[Fact]
	public void EnemyChasesInsideTheSquareLogsAndDiesToAnArrow() {
		var log = new StringWriter();
		// Debug.Log writes to Console.Error, so swapping in this writer captures the script logs
		// that the constructor had silenced.
		Console.SetError(log);
		Run("5");
		Assert.Equal("(0.00, 0.00, 12.00)", At(d.inimigo));
		Place(d.inimigo, 12, 0, 3);
		Run("");
		Assert.Equal("(12.00, 0.00, 3.00)", At(d.inimigo));
		Place(d.inimigo, 4, 0, 5);
		Run("");
		Assert.Equal("(3.88, 0.00, 4.88)", At(d.inimigo));
		Assert.Contains("4 - 5", log.ToString());
		Place(d.inimigo, 0, 0, 6);
		Run("i", "10");
		Assert.False(d.inimigo.gameObject);
	}

	[Fact]
	public void PickupTouchedByTheHeroAddsFiveArrows() {
		Assert.Contains("Quantidade de Flechas: 15", d.Run("20 a"));
		Assert.False(d.item.gameObject);
	}

	[Fact]
	public void PickupTouchedByOthersStays() {
		// The enemy starts at this point, so the pickup overlaps the enemy and not the hero.
		Place(d.item, 0, 0, 12);
		Assert.Contains("Quantidade de Flechas: 10", d.Run("3"));
		Assert.True(d.item.gameObject);
	}

	[Fact]
	public void ArrowKeysMoveAlongTheWorldAxes() {
		// KeyCode names become these words by dropping "Arrow" and lowering the case, so "right"
		// stands for KeyCode.RightArrow.
		Run("10 right", "5 left", "10 up", "5 down");
		Assert.Equal("(6.20, 0.00, -3.80)", At(d.personagem));
	}

	[Fact]
	public void PhysicsPlayerIsPushedAlongItsFacingAndTurnsWithTheMouse() {
		Run("10 w", "5 s", "10 right", "5 a");
		Assert.Equal("(5.00, 0.00, 5.00)", d.jogador.rigidbody.velocity.ToString());
		Assert.Equal(Math.Sqrt(61), d.jogador.velocidade_atual, 3);
		Run("10 mx=1");
		Assert.Equal(18, d.jogador.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void MouseButtonsSpawnBallsPushedForward() {
		Run("1 1 2", "", "");
		Assert.Equal("(50.00, 0.16, 2.20)", At(Find("Bola").transform));
		var sphere = Find("Novo");
		Assert.Equal("(50.00, 2.16, 0.20)", At(sphere.transform));
		Assert.Equal("(0.00, 8.00, 10.00)", sphere.rigidbody.velocity.ToString());
		Assert.Same(d.jogador.mat_novo, sphere.renderer.material);
	}

	GameObject CarriedBall() {
		Run("");
		var ball = Find("Bola");
		// Half a unit from the player is well inside the 2 units that Overlap needs for two 1-unit
		// boxes, so the two collide, neither being a trigger, in the next frame's physics step.
		Place(ball.transform, 50, 0, 0.5f);
		Run("");
		return ball;
	}

	[Fact]
	public void TouchedBallIsCarriedThenThrown() {
		var ball = CarriedBall();
		d.jogador.transform.eulerAngles = new Vector3(0, 90, 0);
		Run("");
		// The PosAux child keeps its local offset (0, 0, 2), which a yaw of 90 degrees turns into
		// 2 units along +X from the player.
		Assert.Equal("(52.00, 0.00, 0.00)", At(ball.transform));
		Assert.Equal(90, ball.transform.eulerAngles.y, 3);
		Run("1 0", "");
		Assert.False(d.jogador.carregando);
		Assert.Equal("(10.00, 8.00, 0.00)", ball.rigidbody.velocity.ToString());
	}

	[Fact]
	public void RemovedCarriedBallEndsTheCarrying() {
		UnityEngine.Object.Destroy(CarriedBall());
		Run("2");
		Assert.False(d.jogador.carregando);
	}

	[Fact]
	public void LKeyFadesTheSunToZeroAndSwitchesTheFlashlight() {
		// The empty line releases l, so the next "l" line counts as a new press; GetKeyDown holds
		// only where the key was not held in the previous frame.
		Run("l", "");
		Assert.Equal(0.498f, d.jogador.sol.intensity, 4);
		Assert.True(d.jogador.lanterna.enabled);
		Run("l", "");
		Assert.False(d.jogador.lanterna.enabled);
		Run("300");
		Assert.Equal(0, d.jogador.sol.intensity);
		Assert.False(d.jogador.desligando);
	}

	[Fact]
	public void EachClickAndLPressActsOnceWhateverThePhysicsStepsInItsFrame() {
		foreach (int steps in new[] { 2, 0 }) {
			// Runs one frame directly with 2 physics steps or none, so FixedUpdate runs twice or
			// never while l and button 1 are down.
			Input.Set(new[] { "l" }, new[] { 1 }, 0);
			Engine.Frame(steps);
			Run("", "");
			Assert.Equal(steps == 2, d.jogador.lanterna.enabled);
			// Objects named Novo add up over both passes, so counts of 1 then 2 mean one per
			// press, and the flashlight going on then off means one switch per press.
			Assert.Equal(steps == 2 ? 1 : 2, Engine.Live.Count(g => g.name == "Novo"));
		}
	}

	[Fact]
	public void BonusScoresAndBombPushesBack() {
		Run("15 a");
		Assert.Equal(10, d.jogador.pontos);
		Assert.DoesNotContain(Engine.Live, g => g.name == "Bonus");
		var before = d.jogador.rigidbody.velocity;
		Find("Bomba").transform.position = d.jogador.transform.position;
		Run("");
		// Only the change in velocity is checked, so whatever speed the player already had drops
		// out.
		Assert.Equal("(0.00, 10.00, -8.00)", (d.jogador.rigidbody.velocity - before).ToString());
		Assert.DoesNotContain(Engine.Live, g => g.name == "Bomba");
	}

	[Fact]
	public void LiftRoomTurnsTheSunGreenLiftsUpToSpeedFiveAndRestoresTheSun() {
		Place(d.jogador, 50, 0, -6);
		Run("");
		Assert.Equal("RGBA(0.00, 1.00, 0.00, 1.00)", d.jogador.sol.color.ToString());
		Assert.Equal(2, d.jogador.sol.intensity);
		Run("10");
		Assert.Equal(5, d.jogador.rigidbody.velocity.y);
		d.jogador.sol.enabled = false;
		Run("50");
		Assert.Equal("RGBA(1.00, 1.00, 1.00, 1.00)", d.jogador.sol.color.ToString());
		Assert.Equal(0.5f, d.jogador.sol.intensity);
		Assert.True(d.jogador.sol.enabled);
	}

	[Fact]
	public void PortalsSendThePlayerToTheirSpots() {
		Run("3 w");
		Place(d.jogador, 50, 0, 10);
		Run("");
		Assert.Equal("(-24.00, 3.00, 36.00)", At(d.jogador));
		Assert.Equal(90, d.jogador.transform.eulerAngles.y, 3);
		Assert.Equal("(0.00, 0.00, 0.00)", d.jogador.rigidbody.velocity.ToString());
		Place(d.jogador, -20, 3, 36);
		Run("");
		Assert.Equal("(24.00, 3.00, -38.00)", At(d.jogador));
		Assert.Equal(270, d.jogador.transform.eulerAngles.y, 3);
	}
}
