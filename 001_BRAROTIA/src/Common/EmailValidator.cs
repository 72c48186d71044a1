using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BRAROTIA.Common
{
    public class EmailValidator
    {
        private bool invalid = false;

        /// <summary>
        /// Returns false for null or empty input, for a domain that IdnMapping rejects, or for text
        /// that does not match the pattern. The invalid flag is instance state reset on each call,
        /// so one instance should not serve concurrent callers.
        /// </summary>
        public bool IsValidEmail(string strIn)
        {
            invalid = false;
            if (String.IsNullOrEmpty(strIn))
                return false;

            // Use IdnMapping class to convert Unicode domain names.
            strIn = Regex.Replace(strIn, @"(@)(.+)$", DomainMapper);
            if (invalid)
                return false;

            // Return true if strIn is in valid e-mail format.
            return Regex.IsMatch(strIn,
                   @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                   @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$",
                   RegexOptions.IgnoreCase);
        }

        private string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            var idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                // The unconverted domain is returned, and the caller rejects the address because
                // of the flag.
                invalid = true;
            }
            return match.Groups[1].Value + domainName;
        }

    }
}
