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
        BookChooser, ParentDashBoard, ParentSignIn, ActiveProfileChooser, Switch, NoAccount, Logout
    }
}
