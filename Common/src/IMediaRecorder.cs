/*
 * Declares two media kinds, numbered from 1, and a recorder contract that starts, resumes and
 * stops recording to a file path through a filesystem.
 */
namespace Common
{
    public enum MediaType
    {
        Audio = 1,
        Video = 2
    }
    public interface IMediaRecorder
    {
        IFile Filesystem { get; set; }
        void StartRecording(MediaType type, string filePath);
        void ResumeRecording(string filePath);
        void StopRecording();
    }
}
