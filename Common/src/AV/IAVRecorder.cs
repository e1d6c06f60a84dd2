/*
 * Contract for recording to a file path with metadata, then pausing, restarting and finishing.
 */
namespace Common.AV
{
    public interface IAVRecorder
    {
        void Record(string filePath, IRecMetaData recMetaData);
        void PauseRecord();
        void Restart();
        void Finish();
    }
}
