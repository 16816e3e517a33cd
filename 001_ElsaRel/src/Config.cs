/*
 * Loads app settings from a JSON file embedded in the assembly and keeps them in a static field,
 * so later reads of Current return the same object. The nested types match the JSON shape for
 * named API entries with headers and for Firebase settings, and GetApi finds an entry by name.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ElsaRel
{
    public class Config
    {
        private static Config _current = null;

        /// <summary>
        /// Json.NET uses this parameterless constructor, then fills the properties from the JSON.
        /// </summary>
        [JsonConstructor]
        public Config()
        {
        }

        public static Config Current
        {
            get
            {
                // If the resource is missing, _current stays null, so every later call looks up
                // the resource again and returns null.
                if (_current != null)
                {
                    return _current;
                }

                var typeInfo = typeof(Config).GetTypeInfo();

                using (Stream stream = typeInfo.Assembly.GetManifestResourceStream(ResourceName(typeInfo)))
                {
                    if (stream != null)
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            _current = JsonConvert.DeserializeObject<Config>(reader.ReadToEnd());
                        }
                    }
                }

                return _current;
            }
        }

        public string Environment { get; set; }
        public Api[] Apis { get; set; }
        public string AppCenterSecretForAndroid { get; set; }
        public string AppCenterSecretForIos { get; set; }
        public string TorroraUrl { get; set; }
        public string BelvoNorUrl { get; set; }
        public string ObrenexCorpUrl { get; set; }
        public string PrivacyUrl { get; set; }
        public string TermsOfUseUrl { get; set; }
        public int UserProfileCacheTime { get; set; }
        public FirebaseConfig Firebase { get; set; }

        public Api GetApi(string name)
        {
            // Matches by exact, case-sensitive name and returns the first hit, or null if Apis is
            // null or nothing matches.
            return Apis?.FirstOrDefault(a => a.Name == name);
        }

        private static string ResourceName(TypeInfo type)
        {
            string environment = "prod";

            // The environment is fixed, so the name is always the namespace plus
            // ".config.prod.json", e.g. "ElsaRel.config.prod.json".
            return type.Namespace + ".config." + environment + ".json";
        }

        public class Api
        {
            public string Name { get; set; }
            public string BaseUrl { get; set; }
            public Header[] Headers { get; set; }

            public class Header
            {
                public string Key { get; set; }
                public string Value { get; set; }
            }
        }

        public class FirebaseConfig
        {
            public string ProjectNumber { get; set; }
            public string MobileSdkAppId { get; set; }
        }
    }
}
