namespace Common
{
    /// <summary>
    /// A log sent from the device, such as the previous session's crash log.
    /// </summary>
    public interface IDeviceLog
    {
        string Text { get; set; }
    }
}
