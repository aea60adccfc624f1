// Stand-in for the I2 Localization plug-in: terms come from the tab-separated term table
// (Localization.tsv, "term<TAB>text") that ships beside the game's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc {
    public static class ScriptLocalization {
        static Dictionary<string, string> terms;

        public static string Get(string term) {
            if (terms == null) {
                terms = new Dictionary<string, string>();
                foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.tsv"))) {
                    var parts = line.Split('\t');
                    if (parts.Length == 2) terms[parts[0]] = parts[1].Replace("\\n", "\n");
                }
            }
            return terms.TryGetValue(term, out var text) ? text : null;
        }
    }
}
