using Common.AV;

namespace Common
{
    /// <summary>
    /// The screen whose narration a play button drives.
    /// </summary>
    public enum AudioControllerType { Book, Questions, QuestionsView }

    /// <summary>
    /// A screen that plays narration.
    /// </summary>
    public interface IAudioController
    {
        INarrationManager NarrationMgr { get; }
        bool IsPlaying { get; }
        void StopAudio();
    }

    /// <summary>
    /// Records a page: InitRecording prepares, SwitchRecording starts or stops, StopInit ends the
    /// session. Without metadata DeletePageRecording deletes the current page's recording.
    /// </summary>
    public interface IAVRecorderManager
    {
        Enums.RecordingStatus RecordingStatus { get; }
        bool InitRecording();
        void StartRecording();
        void SwitchRecording();
        bool StopInit();
        bool DeletePageRecording(IRecMetaData rmd = null);
    }
}
