/*
 * Contract for narration audio: playing or stopping at a position, a play handler with a
 * controller type, direct file playback, and the playing state, time and volume it reports.
 */
namespace Common
{
    public delegate void StopAudioHandler();


    public interface INarrationManager
    {
        void InvokeAudio(bool shouldPlay, double PlaybackPosition);

        IFile Filesystem { get; set; }
        ICaptionContainer CaptionContainer { get; set; }
        /// <summary>
        /// With no arguments this uses the book controller and forced play.
        /// </summary>
        void btnPlayClick(AudioControllerType type = AudioControllerType.Book, bool isForcePLay = true);
        void Stopnarration();
        bool IsPlaying { get; }
        double CurrentTime { get; }
        double Volume { get; set; }
        void PlayFile(string path);
    }
}
