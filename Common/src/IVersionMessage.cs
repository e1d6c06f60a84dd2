/*
 * Contract for an app version message per platform: mandatory and warning flags, user text,
 * release, URL, and texts for the update and postpone buttons.
 */
namespace Common
{
    public interface IVersionMessage
    {
        int PlatdformID { get; set; }
        bool IsMandatory { get; set; }
        bool IsWarning { get; set; }
        string UserMessage { get; set; }
        string Release { get; set; }
        string Url { get; set; }
        string UpdateButtonText { get; set; }
        string PostponeButtonText { get; set; }
    }
}
