namespace Model.BookLib
{
    /// <summary>
    /// Book.LockLevel as an enum; the stored number is cast as it is.
    /// </summary>
    public enum BookLockLevel
    {
    }
}

namespace Model
{
    /// <summary>
    /// CreativeBook.ContextID as an enum; a negative stored id reads as context 1.
    /// </summary>
    public enum CreativeContext
    {
    }
}
