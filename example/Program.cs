using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityStub;
using Object = UnityEngine.Object;

/// <summary>
/// The start: plays the host's part that Unity would play. It loads the menu, picks a vehicle and presses Start as a
/// player would, then runs the level's frames with input, answers the event screen and the power-up choice with a
/// click, sends the animation events that the game's animations would send, and prints an account.
/// Usage: dotnet run --project example [game seconds] [vehicle: Shield, Line or Explosive]
/// </summary>
public static class Program
{
    /// <summary>Animation events: a trigger's clip calls these methods on its object this long after it starts.</summary>
    static readonly Dictionary<string, (string method, float delay)[]> clips = new Dictionary<string, (string, float)[]>
    {
        ["LaunchRocket"] = new[] { ("FireRocket", 0.4f), ("Detonate", 1.2f) },
    };

    static readonly Dictionary<Animator, int> triggersSeen = new Dictionary<Animator, int>(ReferenceEqualityComparer.Instance);
    static readonly HashSet<Animations> effectsSeen = new HashSet<Animations>(ReferenceEqualityComparer.Instance);
    static readonly List<(GameObject target, string method, float at)> pending = new List<(GameObject, string, float)>();

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 180f;
        string vehicle = args.Length > 1 ? args[1] : "Explosive";
        UnityEngine.Random.InitState(2026);
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
        Object.FindObjectsOfType<PlayerSelection>().First(p => p.name == vehicle + "Button").SwitchPlayer();
        Object.FindObjectOfType<UIButtons>().StartButton();
        Engine.Frame();

        EventsManager events = Object.FindObjectOfType<EventsManager>();
        HashSet<BaseEnemy> alive = new HashSet<BaseEnemy>(ReferenceEqualityComparer.Instance);
        int kills = 0, powerUps = 0;
        string outcome = "time up";
        for (int frame = 0; Time.time < seconds && frame < 100000 && Engine.Frame(); frame++)
        {
            Player player = Object.FindObjectOfType<Player>();
            kills += alive.Count(e => e == null);
            alive.RemoveWhere(e => e == null);
            alive.UnionWith(Object.FindObjectsOfType<BaseEnemy>());
            if (Engine.Find("WinScreen").activeSelf)
            {
                outcome = "level won";
                break;
            }
            if (Engine.Find("LoseScreen").activeSelf)
            {
                outcome = "level lost";
                break;
            }
            if (Engine.Find("EventScreen").activeSelf)
            {
                Debug.Log("Event screen: accepted");
                Engine.Find("LevelButtons").GetComponent<UIButtons>().EventAccept();
            }
            PowerUpButtons choice = Object.FindObjectsOfType<PowerUpButtons>().FirstOrDefault();
            if (choice != null)
            {
                string handler = choice.name.Replace("(Clone)", "");
                Debug.Log("Power-up chosen: " + handler);
                choice.gameObject.SendMessage(handler);
                powerUps++;
            }
            Steer(player, events);
            Animate();
        }

        Player end = Object.FindObjectOfType<Player>();
        Console.WriteLine($"Outcome: {outcome} after {Time.time:F1} s of game time");
        Console.WriteLine($"Kills: {kills}");
        Console.WriteLine($"Events won: {events.eventsCount}");
        Console.WriteLine($"Health: {end.health} of {end.maxHealth}");
        Console.WriteLine($"Power-ups taken: {powerUps} (guns {end.gunNumb}, speed {end.moveSpeed:F2}, piercing {end.piercingBullet})");
        return 0;
    }

    /// <summary>The player's hands: to the event area while one waits or runs, otherwise at the nearest enemy; fire held,
    /// the special used once it is full.</summary>
    static void Steer(Player player, EventsManager events)
    {
        Vector3 here = player.transform.position;
        TerrainEvents area = Object.FindObjectOfType<TerrainEvents>();
        BaseEnemy nearest = Object.FindObjectsOfType<BaseEnemy>().OrderBy(e => Vector3.Distance(e.transform.position, here)).FirstOrDefault();
        Vector3 move = Vector3.zero;
        if (area != null && (events.eventPrep || Vector3.Distance(area.transform.position, here) > 5f))
        {
            move = area.transform.position - here;
        }
        else if (nearest != null)
        {
            Vector3 toEnemy = nearest.transform.position - here;
            move = toEnemy.normalized * (toEnemy.magnitude > 7f ? 1f : 0.05f);
        }
        move.y = 0;
        if (move.magnitude > 1f) move.Normalize();
        Input.SetAxis("Horizontal", move.x);
        Input.SetAxis("Vertical", move.z);
        Input.SetButton("Fire1", true);
        Input.SetButton("Jump", player.special >= player.maxSpecial);
    }

    /// <summary>Plays the part of the animations: the events of each new trigger's clip, and the end of each effect.</summary>
    static void Animate()
    {
        foreach (Animator animator in Object.FindObjectsOfType<Animator>())
        {
            triggersSeen.TryGetValue(animator, out int seen);
            foreach (string trigger in animator.triggers.Skip(seen))
            {
                if (clips.TryGetValue(trigger, out var clipEvents))
                    pending.AddRange(clipEvents.Select(e => (animator.gameObject, e.method, Time.time + e.delay)));
            }
            triggersSeen[animator] = animator.triggers.Count;
        }
        foreach (Animations effect in Object.FindObjectsOfType<Animations>())
        {
            if (effectsSeen.Add(effect)) pending.Add((effect.gameObject, "RemoveAnimation", Time.time + 1f));
        }
        foreach (var call in pending.Where(c => c.at <= Time.time).ToArray())
        {
            pending.Remove(call);
            if (call.target != null) call.target.SendMessage(call.method);
        }
    }
}
