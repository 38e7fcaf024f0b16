// Stand-in for Unity's WWWForm: form fields and files for a POST, encoded as Unity does
// (url-encoded, or multipart once a file is added).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Fields sit in four parallel lists by index, and data encodes them again on each read. The
	/// form stays url-encoded until AddBinaryData switches it to multipart.
	/// </summary>
	public sealed class WWWForm
	{
		private List<string> m_Names = new List<string>();
		private List<byte[]> m_Values = new List<byte[]>();
		private List<string> m_FileNames = new List<string>();
		private List<string> m_Types = new List<string>();
		private bool m_Multipart;
		/// <summary>
		/// Every form here shares this one fixed boundary, while Unity's WWWForm makes a random
		/// boundary for each form.
		/// </summary>
		private string m_Boundary = "----StandInFormBoundary0123456789";

		public void AddField(string fieldName, string value)
		{
			Add(fieldName, Encoding.UTF8.GetBytes(value ?? string.Empty), null, null);
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Multipart = true;
			Add(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
		}

		private void Add(string name, byte[] value, string fileName, string type)
		{
			m_Names.Add(name);
			m_Values.Add(value);
			m_FileNames.Add(fileName);
			m_Types.Add(type);
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream s = new MemoryStream();
				if (!m_Multipart)
				{
					for (int i = 0; i < m_Names.Count; i++)
					{
						string pair = (i > 0 ? "&" : string.Empty) + WWW.EscapeURL(m_Names[i]) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(m_Values[i]));
						byte[] b = Encoding.UTF8.GetBytes(pair);
						s.Write(b, 0, b.Length);
					}
					return s.ToArray();
				}
				for (int i = 0; i < m_Names.Count; i++)
				{
					string head = "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + m_Names[i] + "\"" +
						(m_FileNames[i] != null ? "; filename=\"" + m_FileNames[i] + "\"\r\nContent-Type: " + m_Types[i] : string.Empty) + "\r\n\r\n";
					byte[] b = Encoding.UTF8.GetBytes(head);
					s.Write(b, 0, b.Length);
					s.Write(m_Values[i], 0, m_Values[i].Length);
					b = Encoding.UTF8.GetBytes("\r\n");
					s.Write(b, 0, b.Length);
				}
				byte[] end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
				s.Write(end, 0, end.Length);
				return s.ToArray();
			}
		}
	}
}
