// Stand-in for the film database API and the translator (see Program.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace WebStandIn
{
    public sealed class StandInServer : IDisposable
    {
        const int PageSize = 20;

        readonly HttpListener listener = new HttpListener();
        readonly JsonObject data;
        readonly string baseUrl;

        StandInServer(int port)
        {
            data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
            baseUrl = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(baseUrl);
        }

        /// <summary>
        /// The film database API's base address, for TMDB_API_URL.
        /// </summary>
        public string ApiUrl => baseUrl + "3/";

        /// <summary>
        /// The translator's base address, for TRANSLATOR_URL.
        /// </summary>
        public string TranslatorUrl => baseUrl;

        /// <summary>
        /// Starts serving on 127.0.0.1; port 0 takes a free one.
        /// </summary>
        public static StandInServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var server = new StandInServer(port);
            server.listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        public void Dispose() => listener.Close();

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            int status = 200;
            JsonNode body;
            try
            {
                var request = context.Request;
                // Neither an api_key parameter nor an authorization header is read, so every
                // request is served. TMDB answers 401 to a missing or wrong key, and the Azure
                // Translator needs a subscription key.
                var query = request.QueryString;
                // STANDIN_FAIL, read on each request, makes the server fail the paths that contain it.
                var failing = Environment.GetEnvironmentVariable("STANDIN_FAIL");
                if (!string.IsNullOrEmpty(failing) && request.Url.AbsolutePath.Contains(failing))
                {
                    throw new InvalidOperationException("Failing on purpose");
                }
                // For /3/movie/550 the split gives "", "3", "movie", "550", and Skip(2) leaves
                // movie and 550. The second segment is never checked, so any version there routes
                // the same.
                body = request.HttpMethod == "POST" && request.Url.AbsolutePath == "/translate"
                    ? Translate(query["to"], new StreamReader(request.InputStream).ReadToEnd())
                    : Route(request.Url.AbsolutePath.TrimEnd('/').Split('/').Skip(2).ToArray(), query);
            }
            catch (KeyNotFoundException)
            {
                status = 404;
                body = new JsonObject { ["status_code"] = 34, ["status_message"] = "The resource you requested could not be found." };
            }
            catch (Exception e)
            {
                status = 500;
                body = new JsonObject { ["status_code"] = 11, ["status_message"] = e.Message };
            }
            var bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        #region API

        /// <summary>
        /// path is what follows /3/, split at '/'.
        /// </summary>
        JsonNode Route(string[] path, System.Collections.Specialized.NameValueCollection query)
        {
            // Only the part before '-' is kept, so pt-BR and pt-PT get the same text, while TMDB
            // keeps regional translations apart.
            var language = (query["language"] ?? "en").Split('-')[0];
            var page = int.TryParse(query["page"], out var p) && p > 0 ? p : 1;
            var append = (query["append_to_response"] ?? "").Split(',');
            switch (path)
            {
                case ["configuration"]:
                    var configuration = data["configuration"]?.DeepClone();
                    // Image base addresses point at this server, so posters and profiles are asked
                    // of it and not of TMDB's image host.
                    configuration["images"]["base_url"] = baseUrl + "images";
                    configuration["images"]["secure_base_url"] = baseUrl + "images";
                    return configuration;
                case ["configuration", "languages"]:
                    return data["languages"]?.DeepClone();
                case ["configuration", "primary_translations"]:
                    return data["primary_translations"]?.DeepClone();
                case ["search", "multi"]:
                    var text = (query["query"] ?? "").ToLowerInvariant();
                    // Hits come as all matching movies, then shows, then people, each in data
                    // order, rather than mixed and ranked as on TMDB.
                    var found = Movies.Where(m => Contains(m["title"], text)).Select(m => MovieListItem(m, language, true))
                        .Concat(Shows.Where(t => Contains(t["name"], text)).Select(t => TVListItem(t, language, true)))
                        .Concat(People.Where(x => Contains(x["name"], text)).Select(PersonListItem));
                    return Paged(found, page);
                case ["search", "movie"]:
                    text = (query["query"] ?? "").ToLowerInvariant();
                    return Paged(Movies.Where(m => Contains(m["title"], text)).Select(m => MovieListItem(m, language, false)), page);
                case ["movie", "now_playing"]:
                    return Paged(Movies.Where(m => (bool)m["now_playing"]).Select(m => MovieListItem(m, language, false)), page);
                case ["movie", "top_rated"]:
                    return Paged(Movies.OrderByDescending(m => (double)m["vote_average"]).Select(m => MovieListItem(m, language, false)), page);
                case ["movie", "popular"]:
                    return Paged(Movies.OrderByDescending(m => (double)m["popularity"]).Select(m => MovieListItem(m, language, false)), page);
                case ["movie", var id]:
                    return MovieDetails(Find(Movies, id), language, append);
                case ["movie", var id, "credits"]:
                    return Credits(Find(Movies, id), "m");
                case ["movie", var id, "release_dates"]:
                    var film = Find(Movies, id);
                    return new JsonObject
                    {
                        ["id"] = film["id"]?.DeepClone(),
                        ["results"] = new JsonArray(film["releases"].AsObject().Select(r => (JsonNode)new JsonObject
                        {
                            ["iso_3166_1"] = r.Key,
                            ["release_dates"] = new JsonArray(new JsonObject { ["certification"] = r.Value["certification"]?.DeepClone(), ["iso_639_1"] = "", ["release_date"] = (string)r.Value["date"] + "T00:00:00.000Z", ["type"] = 3, ["note"] = "" }),
                        }).ToArray()),
                    };
                case ["movie", var id, "similar"]:
                    film = Find(Movies, id);
                    return Paged(Movies.Where(m => m != film && SharesGenre(m, film)).Select(m => MovieListItem(m, language, false)), page, film["id"]);
                case ["movie", var id, "reviews"]:
                    return Reviews(Find(Movies, id), page);
                case ["tv", "popular"]:
                    return Paged(Shows.OrderByDescending(t => (double)t["popularity"]).Select(t => TVListItem(t, language, false)), page);
                case ["tv", var id]:
                    return TVDetails(Find(Shows, id), language, append);
                case ["tv", var id, "credits"]:
                    return Credits(Find(Shows, id), "t");
                case ["tv", var id, "similar"]:
                    var show = Find(Shows, id);
                    return Paged(Shows.Where(t => t != show && SharesGenre(t, show)).Select(t => TVListItem(t, language, false)), page, show["id"]);
                case ["tv", var id, "reviews"]:
                    return Reviews(Find(Shows, id), page);
                case ["person", var id]:
                    return PersonDetails(Find(People, id), language);
                case ["person", var id, "movie_credits"]:
                    return PersonCredits(Find(People, id), Movies, "m", m => MovieListItem(m, language, false));
                case ["person", var id, "tv_credits"]:
                    return PersonCredits(Find(People, id), Shows, "t", t => TVListItem(t, language, false));
                case ["credit", var id]:
                    return Credit(id);
                default:
                    throw new KeyNotFoundException();
            }
        }

        IEnumerable<JsonNode> Movies => data["movies"].AsArray();

        IEnumerable<JsonNode> Shows => data["tv"].AsArray();

        IEnumerable<JsonNode> People => data["people"].AsArray();

        static JsonNode Find(IEnumerable<JsonNode> items, string id) => items.FirstOrDefault(i => i["id"].ToString() == id) ?? throw new KeyNotFoundException();

        static bool Contains(JsonNode name, string text) => text.Length > 0 && ((string)name).ToLowerInvariant().Contains(text);

        static bool SharesGenre(JsonNode a, JsonNode b) => a["genres"].AsArray().Select(g => (int)g).Intersect(b["genres"].AsArray().Select(g => (int)g)).Any();

        /// <summary>
        /// A text in the language asked for where the data has one, else the English one.
        /// </summary>
        static string Text(JsonNode node, string language)
        {
            if (node is JsonObject texts)
            {
                return (string)(texts[language] ?? texts["en"]);
            }
            return (string)node;
        }

        static JsonObject Paged(IEnumerable<JsonNode> items, int page, JsonNode id = null)
        {
            var all = items.ToList();
            var result = new JsonObject
            {
                ["page"] = page,
                ["results"] = new JsonArray(all.Skip((page - 1) * PageSize).Take(PageSize).ToArray()),
                ["total_pages"] = (all.Count + PageSize - 1) / PageSize,
                ["total_results"] = all.Count,
            };
            if (id != null)
            {
                result["id"] = id.DeepClone();
            }
            return result;
        }

        static JsonNode MovieListItem(JsonNode m, string language, bool withMediaType)
        {
            // vote_count is always 1000, backdrop_path always null and original_language always
            // en, where TMDB gives each title its own values; TVListItem does the same.
            var item = new JsonObject
            {
                ["id"] = m["id"]?.DeepClone(),
                ["title"] = m["title"]?.DeepClone(),
                ["original_title"] = m["title"]?.DeepClone(),
                ["original_language"] = "en",
                ["overview"] = Text(m["overview"], language),
                ["release_date"] = m["release_date"]?.DeepClone(),
                ["poster_path"] = m["poster_path"]?.DeepClone(),
                ["backdrop_path"] = null,
                ["genre_ids"] = m["genres"]?.DeepClone(),
                ["vote_average"] = m["vote_average"]?.DeepClone(),
                ["vote_count"] = 1000,
                ["popularity"] = m["popularity"]?.DeepClone(),
                ["adult"] = false,
                ["video"] = false,
            };
            if (withMediaType)
            {
                item["media_type"] = "movie";
            }
            return item;
        }

        static JsonNode TVListItem(JsonNode t, string language, bool withMediaType)
        {
            var item = new JsonObject
            {
                ["id"] = t["id"]?.DeepClone(),
                ["name"] = t["name"]?.DeepClone(),
                ["original_name"] = t["name"]?.DeepClone(),
                ["original_language"] = "en",
                ["overview"] = Text(t["overview"], language),
                ["first_air_date"] = t["first_air_date"]?.DeepClone(),
                ["poster_path"] = t["poster_path"]?.DeepClone(),
                ["backdrop_path"] = null,
                ["genre_ids"] = t["genres"]?.DeepClone(),
                ["origin_country"] = new JsonArray("US"),
                ["vote_average"] = t["vote_average"]?.DeepClone(),
                ["vote_count"] = 1000,
                ["popularity"] = t["popularity"]?.DeepClone(),
            };
            if (withMediaType)
            {
                item["media_type"] = "tv";
            }
            return item;
        }

        JsonNode PersonListItem(JsonNode x)
        {
            var knownFor = Movies.Where(m => Credited(m, x)).Select(m => MovieListItem(m, "en", true))
                .Concat(Shows.Where(t => Credited(t, x)).Select(t => TVListItem(t, "en", true)));
            return new JsonObject
            {
                ["id"] = x["id"]?.DeepClone(),
                ["name"] = x["name"]?.DeepClone(),
                ["media_type"] = "person",
                ["known_for_department"] = x["known_for_department"]?.DeepClone(),
                ["profile_path"] = x["profile_path"]?.DeepClone(),
                ["popularity"] = 10,
                ["adult"] = false,
                ["known_for"] = new JsonArray(knownFor.Take(3).ToArray()),
            };
        }

        static bool Credited(JsonNode work, JsonNode person)
        {
            var id = (int)person["id"];
            return work["cast"].AsArray().Concat(work["crew"].AsArray()).Any(c => (int)c[0] == id);
        }

        JsonNode Genres(JsonNode item) => new JsonArray(item["genres"].AsArray().Select(g => (JsonNode)new JsonObject { ["id"] = g.DeepClone(), ["name"] = data["genres"][g.ToString()]?.DeepClone() }).ToArray());

        /// <summary>
        /// The watch/providers block: per region, each kind's providers in the data's order.
        /// </summary>
        JsonNode WatchProviders(JsonNode item)
        {
            var results = new JsonObject();
            foreach (var region in item["providers"].AsObject())
            {
                // The link leads to this server rather than a TMDB watch page, and
                // display_priority is just the provider's place in the data's list.
                var country = new JsonObject { ["link"] = $"{baseUrl}watch/{item["id"]}?locale={region.Key}" };
                foreach (var kind in region.Value.AsObject())
                {
                    country[kind.Key] = new JsonArray(kind.Value.AsArray().Select((name, i) => (JsonNode)new JsonObject
                    {
                        ["display_priority"] = i,
                        ["logo_path"] = $"/provider{data["providers"][(string)name]}.jpg",
                        ["provider_id"] = data["providers"][(string)name]?.DeepClone(),
                        ["provider_name"] = name.DeepClone(),
                    }).ToArray());
                }
                results[region.Key] = country;
            }
            return new JsonObject { ["results"] = results };
        }

        JsonNode MovieDetails(JsonNode m, string language, string[] append)
        {
            var details = new JsonObject
            {
                ["id"] = m["id"]?.DeepClone(),
                ["title"] = m["title"]?.DeepClone(),
                ["original_title"] = m["title"]?.DeepClone(),
                ["original_language"] = "en",
                ["overview"] = Text(m["overview"], language),
                ["tagline"] = m["tagline"]?.DeepClone(),
                ["release_date"] = m["release_date"]?.DeepClone(),
                ["runtime"] = m["runtime"]?.DeepClone(),
                ["revenue"] = m["revenue"]?.DeepClone(),
                ["status"] = m["status"]?.DeepClone(),
                ["poster_path"] = m["poster_path"]?.DeepClone(),
                ["genres"] = Genres(m),
                ["vote_average"] = m["vote_average"]?.DeepClone(),
                ["vote_count"] = 1000,
                ["popularity"] = m["popularity"]?.DeepClone(),
                ["spoken_languages"] = new JsonArray(m["spoken_languages"].AsArray().Select(l => (JsonNode)new JsonObject { ["iso_639_1"] = l.DeepClone(), ["name"] = data["languages"].AsArray().First(x => (string)x["iso_639_1"] == (string)l)["english_name"]?.DeepClone() }).ToArray()),
                ["production_companies"] = new JsonArray(m["production_companies"].AsArray().Select((c, i) => (JsonNode)new JsonObject { ["id"] = i + 1, ["name"] = c.DeepClone() }).ToArray()),
                ["production_countries"] = new JsonArray(m["production_countries"].AsArray().Select(c => (JsonNode)new JsonObject { ["iso_3166_1"] = c.DeepClone(), ["name"] = new System.Globalization.RegionInfo((string)c).EnglishName }).ToArray()),
            };
            if (append.Contains("releases"))
            {
                details["releases"] = new JsonObject
                {
                    ["countries"] = new JsonArray(m["releases"].AsObject().Select(r => (JsonNode)new JsonObject { ["iso_3166_1"] = r.Key, ["certification"] = r.Value["certification"]?.DeepClone(), ["release_date"] = r.Value["date"]?.DeepClone() }).ToArray()),
                };
            }
            if (append.Contains("watch/providers"))
            {
                details["watch/providers"] = WatchProviders(m);
            }
            return details;
        }

        JsonNode TVDetails(JsonNode t, string language, string[] append)
        {
            var details = new JsonObject
            {
                ["id"] = t["id"]?.DeepClone(),
                ["name"] = t["name"]?.DeepClone(),
                ["original_name"] = t["name"]?.DeepClone(),
                ["overview"] = Text(t["overview"], language),
                ["status"] = t["status"]?.DeepClone(),
                ["first_air_date"] = t["first_air_date"]?.DeepClone(),
                ["poster_path"] = t["poster_path"]?.DeepClone(),
                ["vote_average"] = t["vote_average"]?.DeepClone(),
                ["genres"] = Genres(t),
                ["created_by"] = new JsonArray(t["created_by"].AsArray().Select(id => (JsonNode)new JsonObject { ["id"] = id.DeepClone(), ["name"] = Find(People, id.ToString())["name"]?.DeepClone(), ["profile_path"] = Find(People, id.ToString())["profile_path"]?.DeepClone() }).ToArray()),
                ["networks"] = new JsonArray(t["networks"].AsArray().Select((n, i) => (JsonNode)new JsonObject { ["id"] = i + 1, ["name"] = n.DeepClone() }).ToArray()),
                ["seasons"] = new JsonArray(t["seasons"].AsArray().Select(s => (JsonNode)new JsonObject
                {
                    // Season ids are the show id times 100 plus the season number, e.g. show 1399,
                    // season 2 gives 139902, in place of TMDB's own season ids.
                    ["id"] = (int)t["id"] * 100 + (int)s[0],
                    ["season_number"] = s[0]?.DeepClone(),
                    ["episode_count"] = s[1]?.DeepClone(),
                    ["air_date"] = s[2]?.DeepClone(),
                    ["poster_path"] = $"/season{t["id"]}-{s[0]}.jpg",
                }).ToArray()),
            };
            if (append.Contains("watch/providers"))
            {
                details["watch/providers"] = WatchProviders(t);
            }
            return details;
        }

        /// <summary>
        /// Cast and crew; a credit id is the work's kind and id with the entry's place, e.g. m155-c1.
        /// </summary>
        JsonNode Credits(JsonNode work, string kind)
        {
            // gender is always 0, TMDB's value for not set, and cast_id is the place plus one,
            // where TMDB gives each person's real values.
            return new JsonObject
            {
                ["id"] = work["id"]?.DeepClone(),
                ["cast"] = new JsonArray(work["cast"].AsArray().Select((c, i) =>
                {
                    var person = Find(People, c[0].ToString());
                    return (JsonNode)new JsonObject
                    {
                        ["cast_id"] = i + 1,
                        ["character"] = c[1]?.DeepClone(),
                        ["credit_id"] = $"{kind}{work["id"]}-c{i}",
                        ["gender"] = 0,
                        ["id"] = person["id"]?.DeepClone(),
                        ["name"] = person["name"]?.DeepClone(),
                        ["order"] = i,
                        ["profile_path"] = person["profile_path"]?.DeepClone(),
                        ["known_for_department"] = person["known_for_department"]?.DeepClone(),
                    };
                }).ToArray()),
                ["crew"] = new JsonArray(work["crew"].AsArray().Select((c, i) =>
                {
                    var person = Find(People, c[0].ToString());
                    return (JsonNode)new JsonObject
                    {
                        ["credit_id"] = $"{kind}{work["id"]}-j{i}",
                        ["department"] = c[2]?.DeepClone(),
                        ["gender"] = 0,
                        ["id"] = person["id"]?.DeepClone(),
                        ["job"] = c[1]?.DeepClone(),
                        ["name"] = person["name"]?.DeepClone(),
                        ["profile_path"] = person["profile_path"]?.DeepClone(),
                    };
                }).ToArray()),
            };
        }

        JsonNode Credit(string creditId)
        {
            // TMDB credit ids are opaque, but here the id is read back. For example, m155-j2 gives
            // movie 155 and crew entry 2, and any letter but c after the dash picks crew.
            var kind = creditId.Substring(0, 1);
            var parts = creditId.Substring(1).Split('-');
            var work = Find(kind == "m" ? Movies : kind == "t" ? Shows : throw new KeyNotFoundException(), parts[0]);
            var index = int.Parse(parts[1].Substring(1));
            var entry = (parts[1][0] == 'c' ? work["cast"] : work["crew"]).AsArray().ElementAtOrDefault(index) ?? throw new KeyNotFoundException();
            var person = Find(People, entry[0].ToString());
            return new JsonObject
            {
                ["id"] = creditId,
                ["credit_type"] = parts[1][0] == 'c' ? "cast" : "crew",
                ["department"] = parts[1][0] == 'c' ? "Acting" : entry[2]?.DeepClone(),
                ["job"] = parts[1][0] == 'c' ? "Actor" : entry[1]?.DeepClone(),
                ["media_type"] = kind == "m" ? "movie" : "tv",
                ["media"] = new JsonObject { ["id"] = work["id"]?.DeepClone(), ["name"] = (work["title"] ?? work["name"]).DeepClone(), ["character"] = parts[1][0] == 'c' ? entry[1]?.DeepClone() : null },
                ["person"] = new JsonObject { ["id"] = person["id"]?.DeepClone(), ["name"] = person["name"]?.DeepClone() },
            };
        }

        static JsonNode Reviews(JsonNode work, int page)
        {
            var reviews = work["reviews"].AsArray().Select((r, i) => (JsonNode)new JsonObject
            {
                // Review ids and urls are built from the work id and the review's place, and the
                // url is a relative path. updated_at always equals created_at, at noon UTC.
                ["id"] = $"r{work["id"]}-{i}",
                ["author"] = r["author"]?.DeepClone(),
                ["author_details"] = new JsonObject { ["name"] = "", ["username"] = r["author"]?.DeepClone(), ["avatar_path"] = null, ["rating"] = null },
                ["content"] = r["content"]?.DeepClone(),
                ["created_at"] = (string)r["created_at"] + "T12:00:00.000Z",
                ["updated_at"] = (string)r["created_at"] + "T12:00:00.000Z",
                ["url"] = $"reviews/r{work["id"]}-{i}",
            });
            return Paged(reviews, page, work["id"]);
        }

        static JsonNode PersonDetails(JsonNode x, string language)
        {
            // gender, popularity, also_known_as, imdb_id and homepage are the same fixed values
            // for every person, not each person's own as on TMDB.
            return new JsonObject
            {
                ["id"] = x["id"]?.DeepClone(),
                ["name"] = x["name"]?.DeepClone(),
                ["known_for_department"] = x["known_for_department"]?.DeepClone(),
                ["birthday"] = x["birthday"]?.DeepClone(),
                ["deathday"] = x["deathday"]?.DeepClone(),
                ["place_of_birth"] = x["place_of_birth"]?.DeepClone(),
                ["biography"] = Text(x["biography"], language),
                ["profile_path"] = x["profile_path"]?.DeepClone(),
                ["also_known_as"] = new JsonArray(),
                ["gender"] = 0,
                ["popularity"] = 10,
                ["adult"] = false,
                ["imdb_id"] = null,
                ["homepage"] = null,
            };
        }

        /// <summary>
        /// A person's cast and crew entries on works of one kind.
        /// </summary>
        static JsonNode PersonCredits(JsonNode x, IEnumerable<JsonNode> works, string kind, Func<JsonNode, JsonNode> listItem)
        {
            var id = (int)x["id"];
            var cast = new JsonArray();
            var crew = new JsonArray();
            foreach (var work in works)
            {
                foreach (var (entry, i) in work["cast"].AsArray().Select((e, i) => (e, i)).Where(e => (int)e.e[0] == id))
                {
                    var item = listItem(work).AsObject();
                    item["character"] = entry[1]?.DeepClone();
                    item["credit_id"] = $"{kind}{work["id"]}-c{i}";
                    cast.Add(item);
                }
                foreach (var (entry, i) in work["crew"].AsArray().Select((e, i) => (e, i)).Where(e => (int)e.e[0] == id))
                {
                    var item = listItem(work).AsObject();
                    item["job"] = entry[1]?.DeepClone();
                    item["department"] = entry[2]?.DeepClone();
                    item["credit_id"] = $"{kind}{work["id"]}-j{i}";
                    crew.Add(item);
                }
            }
            return new JsonObject { ["id"] = x["id"]?.DeepClone(), ["cast"] = cast, ["crew"] = crew };
        }

        #endregion

        #region Translator

        /// <summary>
        /// No translation model is to be had: each text comes back marked with the target language.
        /// </summary>
        static JsonNode Translate(string to, string body)
        {
            var texts = JsonNode.Parse(body).AsArray();
            return new JsonArray(texts.Select(t => (JsonNode)new JsonObject
            {
                // With to=de the text Hello comes back as "[de] Hello". Several to values arrive
                // joined as one string, e.g. "[de,fr] Hello", and one translation is given with no
                // detectedLanguage, while the Azure Translator returns one translation per target
                // language.
                ["translations"] = new JsonArray(new JsonObject { ["text"] = $"[{to}] {(string)t["Text"]}", ["to"] = to }),
            }).ToArray());
        }

        #endregion
    }
}
