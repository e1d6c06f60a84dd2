/*
 * Contract for a recorder controller exposing its recorder manager and recording state, toggling
 * recording, and stopping or playing audio.
 */
namespace Common
{
    public delegate void RecordingsRetreivedHandler();
    public interface IRecorderController
    {
        IAVRecorderManager RecorderMgr { get; }
        Enums.RecordingStatus RecordingState { get; }
        void RecordSwitch();
        void StopAudio();
        void PlayAudio();
    }
}
