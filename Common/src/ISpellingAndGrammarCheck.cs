/*
 * Contract for checking spelling of one word or a word list, and grammar of a text, for a set
 * language ID; spelling results carry the word, a correctness flag and replacements.
 */
using System.Collections.Generic;

namespace Common
{
    public interface ISpellingAndGrammarCheck
    {
        int LanguageID { get; set; }
        ISpellingCheckResult SpellingCheck(string word);
        List<ISpellingCheckResult> SpellingCheck(List<string> words);
        List<IGrammarCheckResult> GrammarCheck(string text);
    }
    public interface ISpellingCheckResult
    {
        int ID { get; set; }
        string Word { get; set; }
        bool IsCorrect { get; set; }
        List<string> Replacements { get; set; }
    }
}
