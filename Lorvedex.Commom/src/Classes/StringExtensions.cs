/*
 * Extension that strips dots, commas, hyphens and slashes from a string.
 */
namespace Lorvedex.Commom.Classes
{
    public static class StringExtensions
    {
        public static string RemoveSeparators(this string value)
        {
            // For example, "1.234-5/6" becomes "123456". A null value throws here.
            return value.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "");
        }
    }
}
