// Replacement for SimpleJSON's JSONData: a JSON string value.
using System.Text;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private string value;

		public JSONData(string value)
		{
			this.value = value;
		}

		internal override void Write(StringBuilder sb)
		{
			WriteString(sb, value);
		}
	}
}
