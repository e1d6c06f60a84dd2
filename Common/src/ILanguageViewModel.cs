/*
 * Exposes one settable string, StrTargetLang, for a view to read and change.
 */
namespace Common {
    public interface ILanguageViewModel {
        string StrTargetLang { get; set; }
    }
}
