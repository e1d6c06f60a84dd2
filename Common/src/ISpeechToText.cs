/*
 * Contract that plays a text for a language ID, reports whether it is playing, and stops.
 */
using Common;

namespace Common
{
    public interface ISpeechToText
    {
        int LanguageID { get; set; }
        bool IsPlaying { get; }
        void Play(string text);
        void Stop();
    }
}
