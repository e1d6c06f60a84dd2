/*
 * Contract exposing two read-only strings: a books storage string and a connection string.
 */
namespace Common
{
    public interface IServersVM
    {
        string BooksStorageString { get; }
        string ConnectionString { get; }
    }
}
