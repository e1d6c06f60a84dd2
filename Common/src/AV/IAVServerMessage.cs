namespace Common.AV
{
    /// <summary>
    /// The server's answer to an uploaded chunk.
    /// </summary>
    public interface IAVServerMessage
    {
    }
}

namespace Common
{
    /// <summary>
    /// The data access, upload and stream-saving services the recording manager holds.
    /// </summary>
    public interface IAVDAL
    {
    }

    public interface IAVUpload
    {
    }

    public interface IAVSaveStream
    {
    }
}
