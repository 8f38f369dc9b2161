// Stand-in for SimpleJSON (the JSON reader of the scripts), handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON {
	public class JSONNode {
		readonly JsonElement element;

		public JSONNode (JsonElement element) { this.element = element; }

		public JSONNode this [string aKey] {
			get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty (aKey, out var v) ? new JSONNode (v) : null; }
		}

		public override string ToString () { return element.ValueKind == JsonValueKind.String ? element.GetString () : element.GetRawText (); }
	}

	public static class JSON {
		public static JSONNode Parse (string aJSON) { return new JSONNode (JsonDocument.Parse (aJSON).RootElement); }
	}
}
