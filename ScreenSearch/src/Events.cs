/*
 * Each constant's value is the same as its own name, so a sender and a subscriber that both use
 * these constants match on identical strings.
 */
namespace ScreenSearch
{
    /// <summary>
    /// MessagingCenter message names.
    /// </summary>
    public static class Events
    {
        public const string Flyout = "Flyout";
        public const string OrientationChanged = "OrientationChanged";
        public const string Searching = "Searching";
        public const string LanguageChanged = "LanguageChanged";
        public const string ThemeChanged = "ThemeChanged";
        public const string CreditsSorted = "CreditsSorted";
    }
}
