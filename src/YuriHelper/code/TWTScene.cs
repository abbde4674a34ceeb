/*
 * Runs a fixed conversation from a map event trigger. It has nine rounds of a dialog line followed
 * by a five-option prompt, then a short closing exchange with a sound cue, a fifteen-option prompt
 * and a final line. OnBegin puts the player in the dummy state, disables retry and starts the
 * Cutscene coroutine. The EndCutscene call at the end leads to OnEnd, which restores control and
 * lifts the player. No prompt answer is read, so every path through the scene is the same.
 */
using System.Collections;
using Celeste;
using Monocle;
using Celeste.Mod.Entities;
using Celeste.Mod.LuaCutscenes;

namespace Celeste.Mod.YuriHelper
{
    [CustomEvent("YuriHelper/TWTScene")]
    public class TWTScene : CutsceneEntity
    {
        private Player player;
        /// <summary>
        /// The trigger and the event ID are ignored; only the player is stored, for use in OnBegin
        /// and OnEnd.
        /// </summary>
        public TWTScene(EventTrigger trigger, Player player, string eventID) : base(true, false)
        {
            this.player = player;
        }

        public override void OnBegin(Level level)
        {
            player.StateMachine.State = Player.StDummy;
            level.InCutscene = false;
            level.CanRetry = false;
            Add(new Coroutine(Cutscene(level)));
        }
        public IEnumerator Cutscene(Level level)
        {
            yield return Textbox.Say("welvitia_twt_hello");
            // Every round reuses the same five option keys. ChoicePrompt.Choice is never checked,
            // so picking an option only closes the prompt.
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello2");
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello3");
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello33");
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello4");
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello5");
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello6");
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello7");
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello8");
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_one",
                "welvitia_twt_two",
                "welvitia_twt_three",
                "welvitia_twt_four",
                "welvitia_twt_five"
            });
            yield return Textbox.Say("welvitia_twt_hello9");
            // Half-second gaps separate the lines, and the sound gets a full second before
            // hello11.
            yield return 0.5f;
            yield return Textbox.Say("welvitia_twt_hello10");
            yield return 0.5f;
            Audio.Play("event:/welvitia/balcony/no");
            yield return 1f;
            yield return Textbox.Say("welvitia_twt_hello11");
            yield return 0.3f;
            yield return Textbox.Say("welvitia_twt_hello12");
            // All fifteen entries are the same key, so the result is identical whichever option is
            // picked.
            yield return ChoicePrompt.Prompt(new string[]
            {
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes",
                "welvitia_twt_yes"
            });
            yield return Textbox.Say("welvitia_twt_hello13");
            EndCutscene(level);
        }

        public override void OnEnd(Level level)
        {
            player.StateMachine.State = Player.StNormal;
            // Undoes the retry lock from OnBegin.
            level.CanRetry = true;
            // Celeste's Y axis points down, so subtracting 180 moves the player 180 pixels up once
            // the scene ends.
            player.Position.Y -= 180f;
        }
    }
}
