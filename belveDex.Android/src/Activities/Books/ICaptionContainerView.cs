/*
 * Contract for a caption container that can end timestamp editing and send email.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace belveDex.Android.Activities.Books
{
    public interface ICaptionContainerView
    {
        void EndEditTimestamp();
        void Email();
    }
}
