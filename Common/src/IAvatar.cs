namespace Common
{
    /// <summary>
    /// A profile picture; TitleCircle is its round image, fetched once IsDownloaded is false.
    /// </summary>
    public interface IAvatar
    {
        int ID { get; }
        string TitleCircle { get; }
        bool IsDownloaded { get; }
    }
}
