namespace Common
{
    /// <summary>
    /// A country by id, display name and two-letter code.
    /// </summary>
    public interface ICountry
    {
        int ID { get; }
        string Name2 { get; }
        string ISO2 { get; }
    }

    public interface ICurrency
    {
    }
}
