// Does Everest's part and no more: loads YuriHelper, makes a level with a player,
// fires an event trigger and runs frames until the cutscene has ended.
using System;
using System.IO;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.YuriHelper;
using FMOD.Studio;
using Microsoft.Xna.Framework;
using Monocle;

namespace YuriHelper.Example;

public static class Program {
    public static int Main(string[] args) {
        try {
            // Exit code 1 when no class is registered for the id or standard input ran out of
            // choices.
            return Run(args[0]) == null ? 1 : 0;
        } catch (EndOfStreamException exception) {
            Console.Error.WriteLine(exception.Message);
            return 1;
        }
    }

    // Returns the cutscene that the event started, once it has ended, or null when no class is registered for the id.
    public static CutsceneEntity Run(string eventId) {
        YuriHelperModule module = new();
        Everest.Register(module);
        Dialog.Load(Path.Combine(AppContext.BaseDirectory, "Dialog", "English.txt"));
        GFX.Game = new Atlas(Path.Combine(AppContext.BaseDirectory, "Graphics", "Atlases", "Gameplay"));
        // Gives the cutscene a music event whose parameters it can set; the field is null until
        // set.
        Audio.currentAltMusicEvent = new EventInstance();
        Level level = new();
        Player player = new(new Vector2(160f, 90f));
        EventTrigger trigger = new(eventId);
        level.Add(player);
        level.Add(trigger);
        CutsceneEntity cutscene = trigger.OnEnter(player);
        if (cutscene == null) {
            Console.Error.WriteLine($"No event is registered as {eventId}.");
        } else {
            // EndCutscene removing the cutscene clears its Scene, so a cutscene that never ends
            // keeps this loop running.
            while (cutscene.Scene != null) {
                level.Update();
                level.Render();
            }
            Console.WriteLine($"Player state {player.StateMachine.State} at {player.Position}, visible: {player.Visible}");
        }
        // Drops the module's event ids, so a later Run registers them afresh.
        Everest.Unregister(module);
        return cutscene;
    }
}
