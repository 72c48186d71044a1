namespace BRAROTIA.Common
{
    public static class UtilityRegExp
    {
        /// <summary>
        /// A "name":null member together with the comma before or after it.
        /// </summary>
        public const string JsonNullRegEx = @"(,\s*""[^""]*""\s*:\s*null)|(""[^""]*""\s*:\s*null\s*,?)";

        /// <summary>
        /// An array that holds only nulls.
        /// </summary>
        public const string JsonNullArrayRegEx = @"\[\s*null(\s*,\s*null)*\s*\]";
    }

    public static class ByteArrayExtensions
    {
        public static byte[] ReverseBytes(this byte[] bytes)
        {
            var reversed = (byte[])bytes.Clone();
            System.Array.Reverse(reversed);
            return reversed;
        }
    }
}
