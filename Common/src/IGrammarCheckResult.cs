/*
 * One grammar finding: a span of text given by Offset and Length, a message, and a list of
 * replacement strings.
 */
using System.Collections.Generic;

namespace Common {
    public interface IGrammarCheckResult {
        int ID { get; set; }
        int Length { get; set; }
        int Offset { get; set; }
        string Message { get; set; }
        List<string> Replacements { get; set; }
    }
}
