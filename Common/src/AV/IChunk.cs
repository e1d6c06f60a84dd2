/*
 * Contract for a piece of recorded data: its bytes and byte size, and the book, page, recording
 * and millisecond offset it belongs to.
 */
namespace Common.AV
{
    public interface IChunk
    {
        int ByteSize { get; }
        byte[] ByteArray { get; set; }
        int BookID { get; set; }
        int PageNum { get; set; }
        int RecordingID { get; set; }
        int PositionInMilliseconds { get; set; }
    }
}
