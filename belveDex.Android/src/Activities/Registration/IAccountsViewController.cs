using Common.Enums;

namespace belveDex.Android.Activities.Registration
{
    /// <summary>
    /// A screen on which an adult picks the account to sign in with (a school or private);
    /// SchoolConfirmView reports the choice back to it.
    /// </summary>
    public interface IAccountsViewController
    {
        void Working(bool isWorking);
        void SetAccountResult(SetAccountResult result);
        void CodeChecked(bool isCorrect);
    }
}
