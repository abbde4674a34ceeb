/*
 * Plays a scripted balcony conversation, started by a map event trigger, with a swappable portrait
 * image drawn over the HUD while dialog and choice prompts run. OnBegin clears two session flags,
 * freezes the player and starts the Cutscene coroutine. Cutscene creates the FakePortrait, steps
 * through the dialog, then sets welvitia_neb_teleport and calls EndCutscene, after which OnEnd
 * restores the player and removes the portrait. The small private coroutines are passed to
 * Textbox.Say as trigger callbacks that swap the portrait, toggle session flags or step a music
 * parameter mid-dialog. The portrait field is assigned only inside Cutscene, so OnEnd and the
 * callbacks depend on that step having run.
 */
using System;
using System.Collections;
using Celeste;
using Monocle;
using Microsoft.Xna.Framework;
using Celeste.Mod.Entities;
using Celeste.Mod.LuaCutscenes;

namespace Celeste.Mod.YuriHelper
{
    /// <summary>
    /// Registers the class under this event name, so an event trigger naming it constructs it with
    /// the trigger, the player and the event ID.
    /// </summary>
    [CustomEvent("YuriHelper/NebScene")]
    public class NebScene : CutsceneEntity
    {
        private Player player;
        /// <summary>
        /// Created in Cutscene rather than in the constructor, so it is null until that coroutine
        /// starts.
        /// </summary>
        private FakePortrait portrait;
        /// <summary>
        /// Only the player is kept; the trigger and the event ID are not used.
        /// </summary>
        public NebScene(EventTrigger trigger, Player player, string eventID) : base(true, false)
        {
            this.player = player;
        }

        public override void OnBegin(Level level)
        {
            // Resetting both flags means a replay of the scene does not carry over the earlier
            // teleport or dog-ending state.
            level.Session.SetFlag("welvitia_neb_teleport", false);
            level.Session.SetFlag("welvitia_neb_dogending", false);
            // The dummy state stops player input from moving the player while the dialog runs.
            player.StateMachine.state = Player.StDummy;
            player.Facing = Facings.Left;
            level.InCutscene = false;
            // Retry stays disabled for the whole scene and is turned back on in OnEnd.
            level.CanRetry = false;
            Add(new Coroutine(Cutscene(level)));
        }

        public override void OnEnd(Level level)
        {
            // Undoes what OnBegin changed. The portrait has to exist here because it is hidden and
            // then removed from the scene.
            player.StateMachine.state = Player.StNormal;
            player.Visible = true;
            portrait.Visible = false;
            level.CanRetry = true;
            Scene.Remove(portrait);
        }
        public IEnumerator Cutscene(Level level)
        {
            Scene.Add(portrait = new FakePortrait());
            // A float yielded from a Monocle coroutine waits that many seconds, so the portrait
            // appears one second in.
            yield return 1f;
            portrait.Visible = true;
            // Each Func in this array is a trigger callback that the dialog invokes by index, so
            // reordering the entries changes which action fires at each trigger. WelvitiaPort
            // appears twice because two triggers use it.
            yield return Textbox.Say("welvitia_balcony_hello1", new Func<IEnumerator>[]
            {
                NoTangerineSound,
                TangerinePort,
                WelvitiaPort,
                GhostPort,
                WelvitiaPort,
                HidePort,
                ShowPort
            });
            // The portrait is hidden while the choice menu is up and shown again once a choice is
            // made.
            portrait.Visible = false;
            yield return ChoicePrompt.Prompt(new string[]
            {
                "CH6_THEO_ASK_ozmaneb_bigtruck",
                "CH6_THEO_ASK_ozmaneb_newpant",
                "CH6_THEO_ASK_ozmaneb_dogthing",
                "CH6_THEO_ASK_ozmaneb_hotstove"
            });
            portrait.Visible = true;
            // ChoicePrompt.Choice is the zero-based index picked, so the fourth option falls to
            // default. Choice 2 skips the follow-up nebgiftdogx line that the other three play.
            switch (ChoicePrompt.Choice)
            {
                case 0:
                    // The triggers here raise the bigtruck flag, hold for six seconds, swap the
                    // portrait twice and then clear the flag.
                    yield return Textbox.Say("CH6_THEO_SAY_ozmaneb_bigtruck", new Func<IEnumerator>[]
                    {
                        ShowTruck,
                        Wait6,
                        GhostPort,
                        WelvitiaPort,
                        HideTruck
                    });
                    yield return 0.5f;
                    yield return Textbox.Say("welvitia_balcony_nebgiftdogx");
                    break;
                case 1:
                    yield return Textbox.Say("CH6_THEO_SAY_ozmaneb_newpant", new Func<IEnumerator>[]
                    {
                        NoTangerineSound
                    });
                    yield return 0.5f;
                    yield return Textbox.Say("welvitia_balcony_nebgiftdogx");
                    break;
                case 2:
                    yield return Textbox.Say("CH6_THEO_SAY_ozmaneb_dogthing");
                    break;
                default:
                    yield return Textbox.Say("CH6_THEO_SAY_ozmaneb_hotstove");
                    yield return 0.5f;
                    yield return Textbox.Say("welvitia_balcony_nebgiftdogx");
                    break;
            }
            portrait.Visible = false;
            // The answer to this prompt is not read, so the same dogending dialog follows both
            // options.
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_neb_yesdog",
                "welvitia_neb_nodog"
            });
            // Triggers 0 to 3 step the nebdog music parameter up from 0.25 to 1. Trigger 4 drops
            // it to 0 and shows the portrait again, and trigger 5 sets the dog-ending flag.
            yield return Textbox.Say("welvitia_neb_dogending", new Func<IEnumerator>[]
            {
                Param25,
                Param50,
                Param75,
                Param100,
                Param0,
                ShowDog
            });
            portrait.Visible = false;
            yield return 1.5f;
            portrait.Visible = true;
            yield return Textbox.Say("welvitia_balcony_keepgoing");
            portrait.Visible = false;
            // The flag is set just before ending, so it becomes true only after the full
            // conversation has played.
            level.Session.SetFlag("welvitia_neb_teleport", true);
            EndCutscene(level);
        }
        /// <summary>
        /// Hides the portrait for a one-second pause on each side of the sound, then shows it
        /// again.
        /// </summary>
        private IEnumerator NoTangerineSound()
        {
            portrait.Visible = false;
            yield return 1f;
            Audio.Play("event:/welvitia/balcony/no");
            yield return 1f;
            portrait.Visible = true;
        }

        /// <summary>
        /// Yields null, so the callback returns after one frame.
        /// </summary>
        private IEnumerator TangerinePort()
        {
            portrait.SetPortrait("tangerine");
            yield return null;
        }

        private IEnumerator GhostPort()
        {
            portrait.SetPortrait("ghost");
            yield return null;
        }

        private IEnumerator WelvitiaPort()
        {
            portrait.SetPortrait("welvitia");
            yield return null;
        }

        private IEnumerator HidePort()
        {
            portrait.Visible = false;
            yield return null;
        }

        private IEnumerator ShowPort()
        {
            portrait.Visible = true;
            yield return null;
        }

        /// <summary>
        /// Scene is cast to Level to reach the session. ShowTruck and HideTruck bracket the Wait6
        /// trigger in the first choice branch.
        /// </summary>
        private IEnumerator ShowTruck()
        {
            (Scene as Level).Session.SetFlag("welvitia_neb_bigtruck", true);
            yield return null;
        }

        private IEnumerator HideTruck()
        {
            (Scene as Level).Session.SetFlag("welvitia_neb_bigtruck", false);
            yield return null;
        }

        private IEnumerator Wait6()
        {
            yield return 6f;
        }

        /// <summary>
        /// Each Param step sets the nebdog parameter on the current alternate music event.
        /// </summary>
        private IEnumerator Param25()
        {
            Audio.currentAltMusicEvent.setParameterValue("nebdog", 0.25f);
            yield return 0.25;
        }

        private IEnumerator Param50()
        {
            Audio.currentAltMusicEvent.setParameterValue("nebdog", 0.5f);
            yield return 0.25;
        }

        private IEnumerator Param75()
        {
            Audio.currentAltMusicEvent.setParameterValue("nebdog", 0.75f);
            yield return 0.25;
        }

        private IEnumerator Param100()
        {
            Audio.currentAltMusicEvent.setParameterValue("nebdog", 1f);
            yield return 0.25;
        }

        private IEnumerator Param0()
        {
            Audio.currentAltMusicEvent.setParameterValue("nebdog", 0f);
            portrait.Visible = true;
            yield return null;
        }
        
        private IEnumerator ShowDog()
        {
            (Scene as Level).Session.SetFlag("welvitia_neb_dogending", true);
            yield return null;
        }
    }

    /// <summary>
    /// Draws one texture from the game atlas at a fixed HUD position. NebScene toggles Visible and
    /// swaps the texture through SetPortrait.
    /// </summary>
    public class FakePortrait : Entity
    {
        private MTexture portrait;
        private Vector2 coords;
        public FakePortrait() : base(new Vector2())
        {
            // The HUD tag draws it in the screen-space HUD pass, and the very low depth puts it in
            // front of other entities there.
            Tag |= Tags.HUD;
            Depth = -1000000000;
            // Starts hidden until the cutscene shows it.
            Visible = false;
            portrait = GFX.Game["decals/welvitia/YuriHelper/welvitia"];
            // Top-left corner of the drawn texture, in HUD coordinates.
            coords = new Vector2(120f, 80f);
        }

        public void SetPortrait(string portrait)
        {
            // The name is appended to the atlas path, so "ghost" loads
            // decals/welvitia/YuriHelper/ghost.
            this.portrait = GFX.Game["decals/welvitia/YuriHelper/" + portrait];
        }

        public override void Render()
        {
            base.Render();
            if (Visible)
            {
                portrait.Draw(coords);
            }
        }
    }
}
