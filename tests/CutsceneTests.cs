/*
 * Drives the example host's Program.Run with scripted standard input and captured standard output,
 * then checks the returned cutscene, the printed lines and the level it ran in. Run feeds the
 * choice answers in and hands back the cutscene with all the printed text. Said reduces that text
 * to the order of the dialog ids that were said. Each Program.Run call registers the module afresh
 * and unregisters it before returning.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Celeste;
using Celeste.Mod.YuriHelper;
using Microsoft.Xna.Framework;
using Xunit;
using YuriHelper.Example;

namespace YuriHelper.Tests;

// One class, so that the tests, which redirect the global Console, never run in parallel.
public class CutsceneTests {
    /// <summary>
    /// Console stays redirected after this returns, and the next call replaces both streams. If the
    /// answers run out, the choice prompt throws EndOfStreamException, which Program.Run does not
    /// catch, so the test fails.
    /// </summary>
    private static (CutsceneEntity cutscene, string output) Run(string eventId, string answers) {
        StringWriter output = new();
        Console.SetIn(new StringReader(answers));
        Console.SetOut(output);
        return (Program.Run(eventId), output.ToString());
    }

    // The dialog ids said, each once where it is said in several parts.
    private static string Said(string output) =>
        string.Join(" ", Regex.Matches(output, @"^(\w+): ", RegexOptions.Multiline).Select(match => match.Groups[1].Value).Distinct());

    [Fact]
    public void RegistersTheModuleAndRefusesAnUnknownEvent() {
        // An unknown id gives null before any prompt, so empty input is enough. The checks below
        // run after Program.Run has already unregistered the module.
        Assert.Null(Run("YuriHelper/Nope", "").cutscene);
        Assert.IsType<YuriHelperModuleSettings>(YuriHelperModule.Settings);
        Assert.IsType<YuriHelperModuleSession>(YuriHelperModule.Session);
        Assert.IsType<YuriHelperModuleSaveData>(YuriHelperModule.SaveData);
    }

    [Fact]
    public void NebSceneShowsPortraitsSoundFlagsAndMusic() {
        (CutsceneEntity cutscene, string output) = Run("YuriHelper/NebScene", "0\n0\n");
        Assert.IsType<NebScene>(cutscene);
        foreach (string portrait in new[] { "tangerine", "welvitia", "ghost" }) {
            // The doubled braces print literal braces, matching how Vector2 prints: {X:120 Y:80}.
            // Level.Render prints a line only when the drawn set changes.
            Assert.Contains($"HUD draws decals/welvitia/YuriHelper/{portrait} at {{X:120 Y:80}}", output);
        }
        Assert.Contains("play event:/welvitia/balcony/no", output);
        int truckSet = output.IndexOf("flag welvitia_neb_bigtruck = True");
        int truckLine = output.IndexOf("CH6_THEO_SAY_ozmaneb_bigtruck:");
        // IndexOf gives positions in the output, so this holds only if the bigtruck dialog is
        // printed after the flag is set and before it is cleared.
        Assert.InRange(truckLine, truckSet, output.IndexOf("flag welvitia_neb_bigtruck = False"));
        // Collects each printed nebdog music value in order: four rising steps, then a reset to 0.
        Assert.Equal("0.25 0.5 0.75 1 0", string.Join(" ", Regex.Matches(output, @"nebdog = (\S+)").Select(match => match.Groups[1].Value)));
        Level level = cutscene.Level;
        // Order sorts the flags, because the session keeps them in a HashSet, which has no set
        // order.
        Assert.Equal(new[] { "welvitia_neb_dogending", "welvitia_neb_teleport" }, level.Session.Flags.Order());
        Assert.DoesNotContain(level.Entities, entity => entity is FakePortrait);
        Player player = level.Entities.OfType<Player>().Single();
        Assert.Equal(Player.StNormal, player.StateMachine.State);
        Assert.True(player.Visible);
    }

    [Theory]
    [InlineData("0", "CH6_THEO_SAY_ozmaneb_bigtruck welvitia_balcony_nebgiftdogx")]
    [InlineData("1", "CH6_THEO_SAY_ozmaneb_newpant welvitia_balcony_nebgiftdogx")]
    [InlineData("2", "CH6_THEO_SAY_ozmaneb_dogthing")]
    [InlineData("3", "CH6_THEO_SAY_ozmaneb_hotstove welvitia_balcony_nebgiftdogx")]
    public void NebSceneSaysTheFirstChoicesBranch(string answer, string said) {
        // Only the first answer varies, and the second is always 1. The expected ids show that
        // answer 2 never reaches the gift line.
        string output = Run("YuriHelper/NebScene", answer + "\n1\n").output;
        Assert.Equal($"welvitia_balcony_hello1 {said} welvitia_neb_dogending welvitia_balcony_keepgoing", Said(output));
    }

    [Fact]
    public void TWTSceneAsksItsQuestionsAndMovesThePlayerUp() {
        (CutsceneEntity cutscene, string output) = Run("YuriHelper/TWTScene", "0\n1\n2\n3\n4\n0\n1\n2\n3\n14\n");
        Assert.IsType<TWTScene>(cutscene);
        // The empty first entry stands for welvitia_twt_hello itself, so the list runs hello,
        // hello2, hello3, hello33 and so on up to hello13.
        string hellos = string.Join(" ", new[] { "", "2", "3", "33", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13" }.Select(n => "welvitia_twt_hello" + n));
        Assert.Equal(hellos, Said(output));
        // Single demands exactly one match, so the refusal sound plays once across all ten
        // answers.
        Assert.Single(Regex.Matches(output, "play event:/welvitia/balcony/no"));
        Player player = cutscene.Level.Entities.OfType<Player>().Single();
        // Program.Run placed the player at (160, 90), so this is 180 units up, since Y grows
        // downward in Celeste.
        Assert.Equal(new Vector2(160f, -90f), player.Position);
        Assert.Equal(Player.StNormal, player.StateMachine.State);
        Assert.True(cutscene.Level.CanRetry);
    }
}
