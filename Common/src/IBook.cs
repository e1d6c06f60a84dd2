namespace Common
{
    /// <summary>
    /// A book and its pages, read or written.
    /// </summary>
    public interface IBook
    {
    }

    public interface IPage
    {
    }
}
