/*
 * Translates text by building a GET request to the public Google translate endpoint, with the text
 * percent-encoded into the query, and reading the translation out of the nested JSON array it
 * returns.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using ScreenSearch.Services;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ScreenSearch.Services
{
    public class GoogleTranslationService : ITranslationService
    {
        public async Task<string> TranslateTextAsync(string input, string sourceLang, string targetLang)
        {
            string url = $"https://translate.googleapis.com/translate_a/single?client=gtx&sl={sourceLang}&tl={targetLang}&dt=t&q={Uri.EscapeDataString(input ?? string.Empty)}";

            using (WebClient wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;

                // The reply is an array whose first element lists translated segments, and the
                // first entry of each segment is its text, so [0][0][0] keeps only the first
                // segment's translation.
                return (JsonConvert.DeserializeObject(await wc.DownloadStringTaskAsync(url)) as JArray)[0][0][0].Value<string>();
            }
        }

        void ITranslationService.Prep()
        {
            // No prep necessary
        }
    }
}
