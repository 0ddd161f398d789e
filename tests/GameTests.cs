/*
 * xUnit tests that rebuild the Example scene for each case, run one frame and seed gold. They then
 * drive the casino, quests and ally through public methods and Engine.Run, checking gold, the
 * objects GameObject.Find still sees, events and printed sounds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class GameTests
{
	private StringWriter _out = new StringWriter();

	private CasinoController Load(int quest, int gold = 0)
	{
		Console.SetOut(_out);
		PlayerPrefs.DeleteAll();
		Example.Load(quest);
		Engine.Run(Time.deltaTime);
		AchievementsManager.AddGold(gold);
		return CasinoController.Instance;
	}

	private static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	// Spins, and lays out the given centre numbers before they are scored.
	private static void Spin(string centre)
	{
		CasinoController.Instance.PlayButton();
		Barrel[] barrels = GameObject.FindObjectsOfType<Barrel>();
		for (int b = 0; b < 5; b++)
		{
			foreach (BarrelElement e in barrels[b].elements)
			{
				// The element named after the b-th digit goes to local y 0 and the rest to 1,
				// replacing PlayButton's random layout; the barrels come back in creation order.
				e.transform.localPosition = new Vector3(0, e.name == centre[b].ToString() ? 0 : 1, 0);
			}
		}
		// Three seconds exceed the longest Barrel.Play, 17 steps × 0.1 s = 1.7 s.
		Engine.Run(3);
	}

	[Fact]
	public void CasinoEntersAndLeaves()
	{
		CasinoController casino = Load(0);
		string events = "";
		casino.OnEnterCasino += () => events += "enter ";
		casino.OnLeaveCasino += () => events += "leave";
		casino.Show();
		Assert.NotNull(GameObject.Find("CasinoPanel"));
		casino.Close();
		Assert.Null(GameObject.Find("CasinoPanel"));
		Assert.Equal("enter leave", events);
	}

	[Fact]
	public void BetStepsWithinTheBounds()
	{
		CasinoController casino = Load(0);
		casino.maxRate = 490;
		casino.minRate = 30;
		casino.AddRate();
		int rate = 0;
		casino.OnChangeRate += r => rate = r;
		for (int i = 0; i < 20; i++)
			casino.AddRate();
		Assert.Equal(475, rate);
		for (int i = 0; i < 20; i++)
			casino.RemoveRate();
		Assert.Equal(50, rate);
	}

	[Theory]
	[InlineData("12345", 0)]
	[InlineData("11234", 150)]
	[InlineData("11223", 300)]
	[InlineData("11123", 200)]
	[InlineData("11112", 500)]
	[InlineData("11111", 2000)]
	public void SpinPaysTheBetAndEachGroup(string centre, int win)
	{
		Load(0, 1000).Show();
		Spin(centre);
		// 1000 gold minus the 100 bet (startRate) is 900; e.g. "11234" then adds 150.
		Assert.Equal(900 + win, AchievementsManager.CurrentGold);
		Assert.Equal(win > 0, GameObject.Find("Notification") != null);
	}

	[Fact]
	public void SpinWithTooLittleGoldTakesNothing()
	{
		Load(0, 99).Show();
		CasinoController.Instance.PlayButton();
		// 99 is below the 100 bet, so nothing is taken and the errorSound clip prints.
		Assert.Equal(99, AchievementsManager.CurrentGold);
		Assert.Contains("sound errorSound", _out.ToString());
	}

	[Fact]
	public void DialogYesPaysTheWinAgainOnce()
	{
		Load(0, 1000).Show();
		Spin("11234");
		Find<DialogWindow>("Dialog").Yes();
		// 1000 − 100 + 150 = 1050, and Yes adds 150 again for 1200; the next spin with No ends at
		// 1200 − 100 + 150 = 1250.
		Assert.Equal(1200, AchievementsManager.CurrentGold);
		Assert.Null(GameObject.Find("Dialog"));
		Spin("11234");
		Find<DialogWindow>("Dialog").No();
		Assert.Equal(1250, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void BonusPaysOncePerDay()
	{
		CasinoController casino = Load(0);
		casino.GetBonus();
		casino.GetBonus();
		Assert.Equal(500, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void AllyKillsWhoHitsThePlayerThenFollowsAgain()
	{
		Load(0);
		Transform player = GameObject.Find("Player").transform;
		Find<AICharacter>("Enemy").Attack(player);
		// Ten seconds let the ally reach the enemy and land three 10-point hits on its 30 health.
		Engine.Run(10);
		Assert.Null(GameObject.Find("Enemy"));
		player.position = new Vector3(0, 0, 10);
		Engine.Run(5);
		Assert.True(Vector3.Distance(GameObject.Find("Ally").transform.position, player.position) <= 1.5f);
	}

	[Fact]
	public void AllyAttacksWhomThePlayerHitsButNeverItself()
	{
		Load(0);
		GameObject player = GameObject.Find("Player");
		AICharacter ai = Find<AICharacter>("Ally");
		// OnNPCDamaged fires inside Damage, so neither check needs a frame.
		Find<CharLife>("Ally").Damage(10, player);
		Assert.Null(ai.AttackTarget);
		Find<CharLife>("Enemy").Damage(10, player);
		Assert.Same(GameObject.Find("Enemy").transform, ai.AttackTarget);
	}

	// ThirdPersonCharacter and collider on, kinematic, gravity.
	private static string Body(GameObject ally)
	{
		Rigidbody body = ally.GetComponent<Rigidbody>();
		return $"{ally.GetComponent<ThirdPersonCharacter>().enabled} {ally.GetComponent<Collider>().enabled} {body.isKinematic} {body.useGravity}";
	}

	[Fact]
	public void Quest8FreezesTheAllyUntilQuest9Completes()
	{
		Load(8);
		GameObject ally = GameObject.Find("Ally");
		Find<CharLife>("Enemy").Damage(10, GameObject.Find("Player"));
		// 1.1 s is 55 frames, or 3.3 units of walking, so x still at 5 shows the ally stood still.
		Engine.Run(1.1f);
		Assert.Equal(5, ally.transform.position.x);
		Assert.Null(ally.GetComponent<AICharacter>().AttackTarget);
		Assert.Equal("False False True False", Body(ally));
		// Quest 8 goes to 9, and false keeps 9 with the Ally still disabled; the next success
		// completes 9.
		GTAQuestSystem.inst.CompleteQuest(true);
		GTAQuestSystem.inst.CompleteQuest(false);
		Assert.False(ally.GetComponent<Ally>().enabled);
		GTAQuestSystem.inst.CompleteQuest(true);
		Assert.True(ally.GetComponents<MonoBehaviour>().All(b => b.enabled));
		Assert.Equal("True True False True", Body(ally));
	}

	[Fact]
	public void AtAnotherQuestTheAllyFollowsUnfrozen()
	{
		Load(0);
		GameObject ally = GameObject.Find("Ally");
		// From x 5 the ally needs (5 − 1.5) / 3 ≈ 1.2 s to get within reach of the player at the
		// origin.
		Engine.Run(3);
		Assert.True(Vector3.Distance(ally.transform.position, new Vector3(0, 0, 0)) <= 1.5f);
		Assert.Equal("True True False True", Body(ally));
	}
}
