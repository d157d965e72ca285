/*
 * Json.NET helpers with automatic type names, so a "$type" entry is written when an object's
 * runtime type differs from its declared type and is read back on deserialising; output is
 * indented.
 */
using UnityEngine;
using Newtonsoft.Json;

public static class JsonWrapper {

	public static T Deserialise<T>(string value) {
		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.Auto;
		return JsonConvert.DeserializeObject<T>(value, settings);
	}

	public static string Serialise(object obj) {
		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.Auto;
		return JsonConvert.SerializeObject(obj, Formatting.Indented, settings);
	}

    /// <summary>
    /// Overload resolution picks this for Unity objects; its settings match the general overload.
    /// </summary>
    public static string Serialise(UnityEngine.Object obj)
    {
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.Auto;
        return JsonConvert.SerializeObject(obj, Formatting.Indented, settings);
    }

}
