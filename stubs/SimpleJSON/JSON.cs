// Stand-in for the SimpleJSON parser: only the members this game calls, handing on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse( string text )
		{
			return new JSONNode( JsonNode.Parse( text ) );
		}
	}

	public class JSONNode
	{
		readonly JsonNode m_node;

		internal JSONNode( JsonNode node )
		{
			m_node = node;
		}

		// A missing key gives a node with no value.
		public JSONNode this[string key]
		{
			get
			{
				JsonObject obj = m_node as JsonObject;
				return new JSONNode( obj != null ? obj[key] : null );
			}
		}

		// A string value as it is; any other value as its JSON text; no value as null.
		public override string ToString()
		{
			if( m_node == null )
				return null;
			JsonValue value = m_node as JsonValue;
			string s;
			if( value != null && value.GetValueKind() == JsonValueKind.String && value.TryGetValue( out s ) )
				return s;
			return m_node.ToJsonString();
		}

		public static implicit operator string( JSONNode node )
		{
			return node == null ? null : node.ToString();
		}
	}
}
