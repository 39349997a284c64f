using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the real scenes of example/ as the start does.</summary>
static class Game
{
	/// <summary>A new process with these saved prefs, in that scene after its first frame.</summary>
	public static void Start(string scene, params (string key, int value)[] prefs)
	{
		Host.Reset();
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		Scenes.Register();
		Host.Load(scene);
		Host.Frame();
	}

	/// <summary>Scene "1" at that level; the shield keeps the player alive unless a test sets it.</summary>
	public static void Level(int level, int shield = 1000, params (string key, int value)[] prefs)
	{
		GameManager.level_no = level;
		main_menu.shield_value = shield;
		Start("1", prefs);
		main_menu.shield_value = 0;
	}

	/// <summary>Loads scene "1" again at that level, as the end screen's buttons do.</summary>
	public static void Reload(int level)
	{
		GameManager.level_no = level;
		Application.LoadLevel("1");
		Host.Frame();
		Host.Frame();
	}

	public static InGameGUI Hud => Get<InGameGUI>();
	public static GameManager Player => GameObject.FindGameObjectWithTag("Player").GetComponent<GameManager>();

	public static T Get<T>() where T : Object => Object.FindObjectsOfType<T>().First();

	/// <summary>Clicks the middle of the rect, then runs one more frame to draw what it changed.</summary>
	public static void Click(Rect r)
	{
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
		Host.Frame();
		Host.Frame();
	}

	public static void Escape()
	{
		Host.Key(KeyCode.Escape);
		Host.Frame();
	}

	public static bool Shows(string what) => Host.screen.Any(l => l.Contains(what));
	public static bool Logged(string what) => Host.log.Any(l => l.Contains(what));

	/// <summary>The text of the label drawn at that rect in the last frame.</summary>
	public static string Text(Rect r) => Host.screen.Where(l => l.StartsWith("label") && l.EndsWith(r.ToString())).Select(l => l.Split('"')[1]).FirstOrDefault();

	public static T Private<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

	public static GameObject[] Soldiers() => GameObject.FindGameObjectsWithTag("enemy_soldier");

	public static void KillSoldiers()
	{
		foreach (var s in Soldiers()) s.SendMessage("die_with_air_strike");
	}
}
