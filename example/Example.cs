/*
 * Builds a scene for a given quest number: event, quest, sound and ad singletons, hidden
 * notification and dialog panels, a player, a helping ally, a 30-health enemy and a casino with
 * five six-element barrels. Main runs one frame and then reads console lines. "wait s" advances
 * time; any other line names an object, a method and its arguments, which are sent by reflection.
 * After each line it prints the gold, the active Texts and each CharLife.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Does the engine's part: builds the scene, runs frames, and passes typed commands on.
/// </summary>
public static class Example {

	public static void Load(int quest)
	{
		// Clear destroys every object and drops pending timers, so repeated Loads, one per test,
		// start from an empty scene.
		Engine.Clear();
		new GameObject("NPCEventMaster").AddComponent<NPCEventMaster>();
		new GameObject("GTAQuestSystem").AddComponent<GTAQuestSystem>().CurrentQuestID = quest;
		GameObject sound = new GameObject("SoundPlayer");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundPlayer>();
		new GameObject("AdsManager").AddComponent<AdsManager>();
		Panel<UINotification>("Notification");
		Panel<DialogWindow>("Dialog");

		GameObject player = new GameObject("Player");
		player.AddComponent<CharParameters>();
		player.AddComponent<CharLife>();

		GameObject ally = new GameObject("Ally");
		ally.transform.position = new Vector3(5, 0, 0);
		// Awake runs inside AddComponent here, so each Awake only finds the components added
		// before it.
		ally.AddComponent<Collider>();
		ally.AddComponent<Rigidbody>();
		ally.AddComponent<ThirdPersonCharacter>();
		ally.AddComponent<AICharacter>();
		ally.AddComponent<CharLife>();
		// Sets the private _isHelpingAttack by name; renaming that field makes GetField return
		// null and this line throw.
		typeof(Ally).GetField("_isHelpingAttack", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ally.AddComponent<Ally>(), true);
		ally.AddComponent<AllyScenario>();
		ally.AddComponent<AllySetup>();

		GameObject enemy = new GameObject("Enemy");
		enemy.transform.position = new Vector3(-12, 0, 0);
		// Three 10-damage hits from an AICharacter kill it.
		enemy.AddComponent<CharLife>().health = 30;
		enemy.AddComponent<AICharacter>();

		GameObject panel = new GameObject("CasinoPanel");
		panel.SetActive(false);
		CasinoController casino = new GameObject("Casino").AddComponent<CasinoController>();
		casino.casinoPanel = panel.AddComponent<RectTransform>();
		casino.startRate = 100;
		casino.minRate = 25;
		casino.maxRate = 500;
		foreach (FieldInfo f in typeof(CasinoController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			// Each clip is named after its field, so playing one prints e.g. "sound errorSound".
			f.SetValue(casino, new AudioClip { name = f.Name });
		}
		for (int b = 0; b < 5; b++)
		{
			Barrel barrel = new GameObject("Barrel" + b).AddComponent<Barrel>();
			barrel.elements = new BarrelElement[6];
			for (int e = 0; e < 6; e++)
			{
				barrel.elements[e] = new GameObject((e + 1).ToString()).AddComponent<BarrelElement>();
			}
		}
	}

	private static void Panel<T>(string name) where T : MonoBehaviour, new()
	{
		GameObject panel = new GameObject(name);
		panel.AddComponent<Text>();
		panel.AddComponent<T>();
		panel.SetActive(false);
	}

	public static void Main(string[] args)
	{
		Load(args.Length > 0 ? int.Parse(args[0]) : 0);
		CasinoController casino = CasinoController.Instance;
		casino.OnChangeRate += rate => Console.WriteLine("rate " + rate);
		casino.OnWonMoney += (win, net) => Console.WriteLine("won " + win + ", net " + net);
		casino.OnLostMoney += (lost, net) => Console.WriteLine("lost " + lost + ", net " + net);
		NPCEventMaster.Instance.OnNPCDamaged += (victim, damager) => Console.WriteLine(damager.name + " hits " + victim.name);
		Engine.Run(Time.deltaTime);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "wait")
			{
				// Runs round(s / 0.02) frames, so "wait 2.5" is 125 frames.
				Engine.Run(float.Parse(words[1]));
			}
			else
			{
				Send(words);
			}
			Console.WriteLine("gold " + AchievementsManager.CurrentGold);
			foreach (Text text in GameObject.FindObjectsOfType<Text>())
			{
				Console.WriteLine(text.name + ": " + text.text);
			}
			foreach (CharLife life in GameObject.FindObjectsOfType<CharLife>())
			{
				Console.WriteLine(life.name + " " + life.transform.position + " health " + life.health);
			}
		}
	}

	private static void Send(string[] words)
	{
		GameObject target = GameObject.Find(words[0]);
		// Every component with a public method of that name and exactly as many parameters as the
		// remaining words is called, e.g. "Casino AddRate"; an inactive or missing object counts
		// as unknown.
		var calls = (target == null ? new MonoBehaviour[0] : target.GetComponents<MonoBehaviour>())
			.Select(c => new { c, m = c.GetType().GetMethod(words[1]) })
			.Where(x => x.m != null && x.m.GetParameters().Length == words.Length - 2).ToList();
		if (calls.Count == 0)
		{
			Console.WriteLine("unknown: " + string.Join(" ", words));
			return;
		}
		foreach (var x in calls)
		{
			x.m.Invoke(x.c, x.m.GetParameters().Select((p, i) => Argument(words[i + 2], p.ParameterType)).ToArray());
		}
	}

	private static object Argument(string word, Type type)
	{
		GameObject named = GameObject.Find(word);
		// A GameObject parameter gets the active object of that name, a Transform parameter gets
		// its transform, and anything else goes through Convert.ChangeType, e.g. "25" to int 25.
		return type == typeof(GameObject) ? named : type == typeof(Transform) ? named.transform : Convert.ChangeType(word, type);
	}
}
