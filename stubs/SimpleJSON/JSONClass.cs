// Replacement for SimpleJSON's JSONClass: a JSON object whose entries keep the order they were
// added in; adding a key again replaces its value.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private List<KeyValuePair<string, JSONNode>> entries = new List<KeyValuePair<string, JSONNode>>();

		public void Add(string key, JSONNode item)
		{
			for (int i = 0; i < entries.Count; i++)
			{
				if (entries[i].Key == key)
				{
					entries[i] = new KeyValuePair<string, JSONNode>(key, item);
					return;
				}
			}
			entries.Add(new KeyValuePair<string, JSONNode>(key, item));
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < entries.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				WriteString(sb, entries[i].Key);
				sb.Append(':');
				entries[i].Value.Write(sb);
			}
			sb.Append('}');
		}
	}
}
