// Small working replacement for LuaCutscenes' ChoicePrompt: the options are printed
// and the player's choice is read from standard input.
using System;
using System.Collections;
using System.IO;

namespace Celeste.Mod.LuaCutscenes;

public static class ChoicePrompt {
    public static int Choice;

    public static IEnumerator Prompt(params string[] dialogIds) {
        for (int i = 0; i < dialogIds.Length; i++) {
            Console.WriteLine($"  {i}) {Dialog.Get(dialogIds[i])}");
        }
        while (true) {
            string line = Console.ReadLine() ?? throw new EndOfStreamException("No choice left on standard input.");
            if (int.TryParse(line, out Choice) && Choice >= 0 && Choice < dialogIds.Length) {
                yield break;
            }
            Console.WriteLine($"{line} is no option: choose 0 to {dialogIds.Length - 1}.");
        }
    }
}
