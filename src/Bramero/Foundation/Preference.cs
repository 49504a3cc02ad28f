using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

namespace Bramero.Foundation
{
    /// <summary>
    /// A string-keyed dictionary kept in PlayerPrefs as one JSON text under a key, so it survives
    /// a restart. An absent key loads as an empty dictionary.
    /// </summary>
    public class Preference
    {
        private Dictionary<string, object> data = new Dictionary<string, object>();

        public void SetDataDictionary(Dictionary<string, object> dictionary)
        {
            data = dictionary ?? new Dictionary<string, object>();
        }

        public Dictionary<string, object> GetDataDictionary()
        {
            return data;
        }

        public void Save(string key)
        {
            PlayerPrefs.SetString(key, JsonWriter.Serialize(data));
            PlayerPrefs.Save();
        }

        public void Load(string key)
        {
            data = null;
            if (PlayerPrefs.HasKey(key))
            {
                data = JsonReader.Deserialize<Dictionary<string, object>>(PlayerPrefs.GetString(key));
            }
            if (data == null)
            {
                data = new Dictionary<string, object>();
            }
        }
    }
}
