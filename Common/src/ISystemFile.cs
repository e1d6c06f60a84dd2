namespace Common
{
    public interface ISystemFile
    {
        /// <summary>
        /// Returns the available space for writing to the device.
        /// The value is the megabytes.  If space is not fully available to write to (e.g.iOS device) then 0 is returned
        /// </summary>
        float AvailableSpace();
    }
}
