// Stand-ins for engine plugins the game names: UnionAssets.FLE.EventDispatcher (base of SA_Singleton),
// Prime31.MonoBehaviourGUI, the Google Play score enums GPCollectionType and GPBoardTimeSpan, and
// ANMiniJSON.Json, which hands on to Newtonsoft.Json and returns List<object> and
// Dictionary<string, object> as its callers cast.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace UnionAssets.FLE
{
    public class EventDispatcher : MonoBehaviour
    {
        protected virtual void OnDestroy() { }
    }
}

namespace Prime31
{
    public class MonoBehaviourGUI : MonoBehaviour { }
}

public enum GPCollectionType { }
public enum GPBoardTimeSpan { }

namespace ANMiniJSON
{
    public static class Json
    {
        /// <summary>The parsed value, or null when the text is not JSON.</summary>
        public static object Deserialize(string json)
        {
            try { return ToPlain(JToken.Parse(json)); }
            catch (JsonException) { return null; }
        }

        static object ToPlain(JToken token)
        {
            if (token is JArray array) return array.Select(ToPlain).ToList();
            if (token is JObject obj) return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
            return ((JValue)token).Value;
        }
    }
}
