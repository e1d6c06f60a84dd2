/*
 * Names the media kinds as an enum with explicit numbering.
 */
namespace Model
{
    public enum MediaTypeEnum
    {
        /// <summary>
        /// Numbering starts at 1, so the values run 1 to 5 and 0 is no named member.
        /// </summary>
        ProfilePhoto=1, Photo, Video , Audio, Book
    }
}
