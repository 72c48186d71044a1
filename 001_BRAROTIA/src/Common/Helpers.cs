namespace BRAROTIA.Common
{
    internal class Helpers
    {
        /// <summary>
        /// Shared culture-independent settings for formatting and parsing.
        /// </summary>
        public static readonly System.Globalization.CultureInfo InvariantCulture = System.Globalization.CultureInfo.InvariantCulture;
    }
}
