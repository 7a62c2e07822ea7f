using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Rows of values handed to a stored procedure as one XML parameter:
	/// &lt;ROOT&gt;&lt;ROW Name="value" .../&gt;...&lt;/ROOT&gt;, a null value leaving its column out.
	/// </summary>
	public class DatabaseXMLParameter
	{
		private readonly List<object[]> rows = new List<object[]>();

		/// <summary>Adds one row; each value pairs with the column name at the same position.</summary>
		public void AppendData(params object[] values)
		{
			rows.Add(values ?? new object[] { null });
		}

		public int Count
		{
			get { return rows.Count; }
		}

		/// <summary>The rows appended so far under the given column names.</summary>
		public string XMLContent(params string[] columnNames)
		{
			StringWriter text = new StringWriter();
			using (XmlTextWriter writer = new XmlTextWriter(text))
			{
				writer.WriteStartElement("ROOT");
				foreach (object[] row in rows)
				{
					writer.WriteStartElement("ROW");
					for (int i = 0; i < row.Length && i < columnNames.Length; i++)
					{
						string value = XMLServices.XmlSupport.XmlDatabaseParameter(row[i]);
						if (value != null)
							writer.WriteAttributeString(columnNames[i], value);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			return text.ToString();
		}
	}
}
