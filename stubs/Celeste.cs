// Plain stand-in for Celeste itself: the level, the player, cutscenes, event triggers, the textbox,
// dialog, graphics and audio, with only the members that YuriHelper and its host calls use.
// Audio is not played and nothing is drawn: each is printed instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Celeste.Mod;
using FMOD.Studio;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste;

public enum Facings {
    Right = 1,
    Left = -1
}

public static class Tags {
    public const int HUD = 1;
}

public static class GFX {
    public static Atlas Game;
}

public class Session {
    public readonly HashSet<string> Flags = new();

    public void SetFlag(string flag, bool setTo = true) {
        if (setTo ? Flags.Add(flag) : Flags.Remove(flag)) {
            Console.WriteLine($"flag {flag} = {setTo}");
        }
    }
}

public class Level : Scene {
    public Session Session = new();
    public bool InCutscene;
    public bool CanRetry = true;
    private string hud = "";

    // Draws the visible HUD entities and prints what they draw when it changes.
    public void Render() {
        MTexture.Drawn.Clear();
        foreach (Entity entity in Entities) {
            if (entity.Visible && (entity.Tag & Tags.HUD) != 0) {
                entity.Render();
            }
        }
        string drawn = string.Join(", ", MTexture.Drawn);
        if (drawn != hud) {
            hud = drawn;
            Console.WriteLine("HUD draws " + (drawn == "" ? "nothing" : drawn));
        }
    }
}

public class Player : Entity {
    public const int StNormal = 0;
    public const int StDummy = 11;
    public StateMachine StateMachine = new();
    public Facings Facing = Facings.Right;

    public Player(Vector2 position) : base(position) {
    }
}

public abstract class CutsceneEntity : Entity {
    public Level Level;

    /// <summary>
    /// Both arguments are ignored here, unlike Celeste, which keeps them to decide how skipping
    /// fades and whether the chapter ends.
    /// </summary>
    public CutsceneEntity(bool fadeInOnSkip = true, bool endingChapterAfter = false) {
    }

    public override void Added(Scene scene) {
        base.Added(scene);
        OnBegin(Level = (Level) scene);
    }

    public abstract void OnBegin(Level level);

    public abstract void OnEnd(Level level);

    public void EndCutscene(Level level, bool removeSelf = true) {
        OnEnd(level);
        if (removeSelf) {
            Scene.Remove(this);
        }
    }
}

public class EventTrigger : Entity {
    public readonly string Event;

    public EventTrigger(string eventId) {
        Event = eventId;
    }

    // Starts the event registered under this trigger's id, or returns null when none is.
    public CutsceneEntity OnEnter(Player player) {
        if (!Everest.Events.TryGetValue(Event, out Type type)) {
            return null;
        }
        CutsceneEntity cutscene = (CutsceneEntity) Activator.CreateInstance(type, this, player, Event);
        Scene.Add(cutscene);
        return cutscene;
    }
}

public static class Dialog {
    private static readonly Dictionary<string, string> texts = new();

    // Reads a dialog file: "id=" starts an entry, the lines after it add to its text, "#" starts a comment.
    public static void Load(string path) {
        string id = null;
        foreach (string line in File.ReadLines(path)) {
            Match entry = Regex.Match(line, @"^(\w+)=(.*)$");
            if (entry.Success) {
                texts[id = entry.Groups[1].Value] = entry.Groups[2].Value.Trim();
            } else if (id != null && !line.TrimStart().StartsWith('#')) {
                texts[id] = (texts[id] + " " + line.Trim()).Trim();
            }
        }
    }

    public static string Get(string id) => texts[id];
}

public static class Textbox {
    // Prints the dialog's text and runs events[N] where the text holds {trigger N}.
    public static IEnumerator Say(string dialog, params Func<IEnumerator>[] events) {
        string[] parts = Regex.Split(Dialog.Get(dialog), @"\{trigger (\d+)\}");
        for (int i = 0; i < parts.Length; i++) {
            if (i % 2 == 1) {
                yield return events[int.Parse(parts[i])]();
            } else if (parts[i].Trim() != "") {
                Console.WriteLine($"{dialog}: {parts[i].Trim()}");
                yield return null;
            }
        }
    }
}

public static class Audio {
    public static EventInstance currentAltMusicEvent;

    /// <summary>
    /// Returns nothing here, unlike Celeste's Audio.Play, which returns the EventInstance it
    /// starts.
    /// </summary>
    public static void Play(string path) {
        Console.WriteLine("play " + path);
    }
}
