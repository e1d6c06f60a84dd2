using Common;
using Common.Enums;
using MobileDAL;

namespace ViewModel
{
    public enum StartResponse
    {
        Terms,
        Login,
        UserList,
        Profile,
        SignUp,
        ParentSignIn, ActiveProfileChooser, Switch, NoAccount, Logout,
        // The start's names for the screens that UserList and Login lead to.
        BookChooser = UserList, ParentDashBoard = Login
    }
}
