/*
 * Contract for views that need a single parameterless Initialize call.
 */
using Android.Content;
using Android.OS;
using Android.Views;

namespace belveDex.Android.Activities
{
    public interface IBaseView
    {
        void Initialize();
    }
}
