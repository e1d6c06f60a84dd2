namespace belveDex.Android.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text read as a whole number; text that is not one throws FormatException.
        /// </summary>
        public static int ToInt(this string text)
        {
            return int.Parse(text);
        }
    }
}
