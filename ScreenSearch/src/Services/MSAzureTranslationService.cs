/*
 * Translates text by posting it as JSON to a translator REST endpoint with a subscription key
 * header. If the input starts with an upper-case letter, the result is title-cased using the
 * culture of the TMDB language setting. Prep loads that culture, and TranslateTextAsync calls Prep
 * itself when needed. Any non-success reply makes the method return the input unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ScreenSearch.Services
{
    public class MSAzureTranslationService : ITranslationService
    {
        const string key = "YOUR_TRANSLATOR_SUBSCRIPTION_KEY";

        static HttpClient client;

        TextInfo textinfo;

        public MSAzureTranslationService()
        {
            client = new HttpClient();
        }

        /// <summary>
        /// Loads the TextInfo used to title-case capitalized translations, based on the current
        /// TMDB language setting. Calling Prep again after that setting changes picks up the new
        /// culture.
        /// </summary>
        public void Prep()
        {
            if (textinfo != null)
            {
                textinfo = null;
            }

            try
            {
                // An empty language setting falls back to "en-US". A name that CultureInfo rejects
                // throws, and the catch below also falls back to "en-US".
                textinfo = new CultureInfo(string.IsNullOrEmpty(App.TMDBService.Settings.TMDBLanguage) ? "en-US" : App.TMDBService.Settings.TMDBLanguage).TextInfo;
            }
            catch (Exception)
            {
                textinfo = new CultureInfo("en-US").TextInfo;
            }
        }

        public async Task<string> TranslateTextAsync(string input, string sourceLang, string targetLang)
        {
            // Only the first character is checked. For example, "Breaking news" counts as
            // capitalized and "breaking news" does not; null or empty input is never capitalized.
            bool isCapitalized = !string.IsNullOrEmpty(input) && char.IsUpper(input[0]);

            if (isCapitalized && textinfo == null)
            {
                Prep();
            }

            // TRANSLATOR_URL points the app at another server, such as the local stand-in.
            string uri = (Environment.GetEnvironmentVariable("TRANSLATOR_URL") ?? "https://api.cognitive.microsofttranslator.com/") + $"translate?api-version=3.0&to={targetLang}";
            // The body is an array of objects with a Text property, such as [{"Text":"hello"}],
            // which is the request shape the translate call expects.
            string json = JsonConvert.SerializeObject(new object[] { new { Text = input } });

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, new Uri(uri)))
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                request.Headers.Add("Ocp-Apim-Subscription-Key", key);

                using var response = await client.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    // Children()["translations"] takes the translations value of each result
                    // object, and First() keeps the one for the single input. For a reply like
                    // [{"translations":[{"text":"Hola","to":"es"}]}], jo is that inner array and
                    // jo[0]["text"] is "Hola".
                    JToken jo = ((JArray)JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync())).Children()["translations"].First();

                    if (jo != null)
                    {
                        string innerString = jo[0]["text"].ToString();

                        if (isCapitalized)
                        {
                            // ToTitleCase capitalizes the first letter of each word, so a
                            // translation like "la casa de papel" becomes "La Casa De Papel" to
                            // match a capitalized input.
                            return textinfo.ToTitleCase(innerString);
                        }
                        else
                        {
                            return innerString;
                        }
                    }
                }

                // Reached when the status code is not a success, so callers get their original
                // text back instead of an error.
                return input;
            }
        }

    }
}
