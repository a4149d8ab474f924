using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace MeldarioMultiLanguage
{
    public class LanguageCenter
    {
        public string CurrentLanguage;
        Dictionary<string, string> Keys = new Dictionary<string, string>();

        public LanguageCenter(string language)
        {
            CurrentLanguage = language;
            TextAsset table = Resources.Load("Data/Language") as TextAsset;
            foreach (JsonProperty key in JsonDocument.Parse(table.text).RootElement.EnumerateObject())
            {
                Keys[key.Name] = key.Value.GetProperty(language).GetString();
            }
        }

        public string GetKey(string key)
        {
            string text;
            return Keys.TryGetValue(key, out text) ? text : string.Empty;
        }
    }
}
