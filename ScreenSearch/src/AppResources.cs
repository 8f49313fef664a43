namespace ScreenSearch
{
    /// <summary>
    /// English texts of the labels that code names with nameof; each name is a label's
    /// PropertyName in TMDBService.
    /// </summary>
    public static class AppResources
    {
        public static string ReleasesText => "Releases";
        public static string DirectorText => "Director";
        public static string DirectorsText => "Directors";
        public static string CastText => "Cast";
        public static string NoDataText => "no data";
    }
}
