/*
 * Contract for driving an audio or video session: start, pause, restart at a millisecond offset,
 * cancel or complete.
 */
namespace Common.AV
{
    public interface IAVManager
    {
        void Start();
        void RestartFromPosition(int positionInMilliseconds);
        void Pause();
        void Cancel();
        void Complete();
    }
}
