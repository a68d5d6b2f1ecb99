// Stand-in for the MiniJSON script: JSON text to Hashtable, ArrayList, double, string, bool and null, on Newtonsoft.Json.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class MiniJSON
{
	/// <summary>
	/// Null when the text is not JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
				return toObject(JToken.ReadFrom(reader));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object toObject(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				Hashtable table = new Hashtable();
				foreach (JProperty p in ((JObject)token).Properties())
					table[p.Name] = toObject(p.Value);
				return table;
			case JTokenType.Array:
				ArrayList list = new ArrayList();
				foreach (JToken item in token)
					list.Add(toObject(item));
				return list;
			case JTokenType.Integer:
			case JTokenType.Float:
				return (double)token;
			case JTokenType.String:
				return (string)token;
			case JTokenType.Boolean:
				return (bool)token;
			default:
				return null;
		}
	}
}
