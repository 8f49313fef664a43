/*
 * Wraps one raw JSON result whose kind is named by media_type and exposes display fields for it.
 * Most getters switch on MediaType ("person", "movie" or "tv") and read the matching JSON keys. An
 * unknown or missing type gives a null, empty, false or -1 default instead of throwing.
 * ExportResultType converts the same JSON into the typed list-result model. Nothing is cached, so
 * each property reads the JObject anew.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ScreenSearch.Models
{
    public class TMDBObjectWrapper
    {
        /// <summary>
        /// This is the shared source for every property. It is stored as given, so later changes to
        /// this JObject show up in later reads.
        /// </summary>
        private readonly JObject _tmdb;

        public TMDBObjectWrapper(JObject tmdb)
        {
            _tmdb = tmdb;
        }

        public string MainText
        {
            get
            {
                // People and TV shows carry their label under "name", and movies carry theirs
                // under "title".
                switch (MediaType)
                {
                    case "person":
                    case "tv":
                        return _tmdb["name"]?.ToString();
                    case "movie":
                        return _tmdb["title"]?.ToString();
                    default:
                        return null;
                }
            }
        }

        public string SubText
        {
            get
            {
                switch (MediaType)
                {
                    case "person":
                        // For people this returns the department, though ShowSubText hides it.
                        return _tmdb["known_for_department"]?.ToString();
                    case "movie":
                        // Movies show only the release year, so "1995-12-15" gives "1995"; an
                        // unparsable or missing date gives "".
                        var movieDateString = _tmdb["release_date"]?.ToString();
                        var movieDateTime = DateTime.TryParse(movieDateString, out var mDate) ? mDate : (DateTime?)null;

                        return movieDateTime != null ?  movieDateTime.Value.Year.ToString() : string.Empty;
                    case "tv":
                        // TV shows show the month name and year in the current culture, so
                        // "2011-04-17" gives "April 2011" in English.
                        var tvDateString = _tmdb["first_air_date"]?.ToString();
                        var tvDateTime = DateTime.TryParse(tvDateString, out var date) ? date : (DateTime?)null;

                        return tvDateTime != null ?  $"{tvDateTime.Value.ToString("MMMM")} {tvDateTime.Value.Year}" : string.Empty;
                    default:
                        return null;
                }
            }
        }

        public bool ShowSubText
        {
            get
            {
                // True only for movie and TV items, whose SubText is a date.
                switch (MediaType)
                {
                    case "person":
                        return false;
                    case "tv":
                    case "movie":
                        return true;
                    default:
                        return false;
                }
            }
        }

        public string Overview
        {
            get
            {
                switch (MediaType)
                {
                    case "movie":
                    case "tv":
                        return _tmdb["overview"]?.ToString();
                    default:
                        return null;
                }
            }
        }

        public string small_image_url
        {
            get
            {
                // Person items use profile_path with the first profile size, while movie and TV
                // items use poster_path with the first poster size. An empty path or an unknown
                // type gives "".
                switch (MediaType)
                {
                    case "person":
                        return string.IsNullOrEmpty(_tmdb["profile_path"]?.ToString()) ? "" :
                            $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.profile_sizes[0]}/{_tmdb["profile_path"]?.ToString()}";
                    case "tv":
                    case "movie":
                        return string.IsNullOrEmpty(_tmdb["poster_path"]?.ToString()) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.poster_sizes[0]}/{_tmdb["poster_path"]?.ToString()}";
                    default:
                        return string.Empty;
                }
            }
        }

        public string Icon
        {
            get
            {
                // Picks an image file name for each media type; an unknown type gives null.
                switch (MediaType)
                {
                    case "person":
                        return "personsvg.svg";
                    case "tv":
                        return "tvsvg.svg";
                    case "movie":
                        return "filmsvg.svg";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// A missing id falls back to 0 instead of throwing.
        /// </summary>
        public long ID => Convert.ToInt64(_tmdb["id"] ?? (JToken)0);

        /// <summary>
        /// Null when the JSON has no media_type, which sends every switch to its default branch.
        /// </summary>
        public string MediaType => _tmdb["media_type"]?.ToString();

        // Movie Object
        public MovieListResult Movie => _tmdb.ToObject<MovieListResult>();

        // TV Object
        public TVListResult TV => _tmdb.ToObject<TVListResult>();

        // Person Object
        public PersonListResult Actor => _tmdb.ToObject<PersonListResult>();            

        /// <summary>
        /// Returns a PersonListResult, MovieListResult or TVListResult to match MediaType, typed as
        /// object, so callers must cast. An unknown type gives null.
        /// </summary>
        public object ExportResultType()
        {
            switch (MediaType)
            {
                case "person":
                    return _tmdb.ToObject<PersonListResult>();
                case "movie":
                    return _tmdb.ToObject<MovieListResult>();
                case "tv":
                    return _tmdb.ToObject<TVListResult>();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Kept as the JSON text rather than parsed; null when absent.
        /// </summary>
        public string popularity => _tmdb["popularity"]?.ToString();

        public double vote_average
        {
            get
            {
                // -1 marks "no rating" for people and for unknown types.
                switch (MediaType)
                {
                    case "person":
                        return -1;
                    case "movie":
                    case "tv":
                        // A missing vote_average converts a null string, which gives 0.
                        return Convert.ToDouble(_tmdb["vote_average"]?.ToString());
                    default:
                        return -1;
                }
            }   
        }       
    }
}
