/*
 * Declares a void ProcessAsync method and a read-only JSONOutput string.
 */
namespace Common.AV
{
    public interface IUserInputAnalyzer
    {
        string JSONOutput { get; }
        void ProcessAsync();
    }
  
}
