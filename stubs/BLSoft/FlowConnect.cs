// Stand-in for the maker's BLSoft library (not served): FlowConnect asks a Flow server for its
// preferences, a JSON list of name and value pairs at <flow URL>/preferences. A URL without a
// scheme means http. The Flow server's own stand-in is stubs/Server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace BLSoft
{
    public class FlowPreferenceItem
    {
        public string name;
        public string value;
    }

    public class FlowConnect
    {
        private readonly string url;

        public FlowConnect(string url)
        {
            this.url = url.Contains("://") ? url : "http://" + url;
        }

        /// <summary>
        /// An unreachable server or an answer that is not such a list gives an empty collection.
        /// </summary>
        public ICollection<FlowPreferenceItem> GetPreferences()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string json = client.DownloadString(url.TrimEnd('/') + "/preferences");
                    return JsonConvert.DeserializeObject<List<FlowPreferenceItem>>(json) ?? new List<FlowPreferenceItem>();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("Flow {0}: {1}", url, ex.Message));
                return new List<FlowPreferenceItem>();
            }
        }
    }

    public static class FlowPreferences
    {
        /// <summary>
        /// The value of the named preference, or "" where it is absent.
        /// </summary>
        public static string GetValue(this ICollection<FlowPreferenceItem> preferences, string name)
        {
            FlowPreferenceItem item = preferences.FirstOrDefault(p => p.name == name);
            return item == null || item.value == null ? string.Empty : item.value;
        }
    }
}
