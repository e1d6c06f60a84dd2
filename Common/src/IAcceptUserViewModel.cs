namespace Common
{
    /// <summary>
    /// The dialog in which an invited user accepts the invitation.
    /// </summary>
    public interface IAcceptUserViewModel
    {
    }
}
