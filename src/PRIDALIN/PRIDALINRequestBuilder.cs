using System.Collections.Generic;
using System.Security;
using System.Text;

namespace PRIDALIN
{
	/// <summary>
	/// The promotion service's request body: XML naming the method, with one element per value, values
	/// escaped, encoded as UTF-8.
	/// </summary>
	public class PRIDALINRequestBuilder
	{
		public enum Format
		{
			XML
		}

		string methodName;
		List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();

		public PRIDALINRequestBuilder(Format format, string methodName)
		{
			this.methodName = methodName;
		}

		public void AddData(string key, string value)
		{
			data.Add(new KeyValuePair<string, string>(key, value));
		}

		public byte[] EncodeToBytes()
		{
			StringBuilder xml = new StringBuilder("<" + methodName + ">");
			foreach (KeyValuePair<string, string> pair in data)
			{
				xml.Append("<" + pair.Key + ">" + SecurityElement.Escape(pair.Value) + "</" + pair.Key + ">");
			}
			xml.Append("</" + methodName + ">");
			return Encoding.UTF8.GetBytes(xml.ToString());
		}
	}
}
