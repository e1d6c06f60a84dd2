/*
 * A language given as an int ID paired with a title string.
 */
namespace Common {
    public interface ILanguage {
        int ID { get; set; }
        string Title { get; set; }
    }
}
