// Stand-in for Microsoft.Data.SqlXml, which no registry serves and which needs Windows' OLE DB.
// It holds only what the samples call. The SQL goes to System.Data.SqlClient, and this class
// applies FOR XML AUTO itself; an XPath command becomes one SELECT through the mapping schema.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Data.SqlXml
{
	/// <summary>
	/// This stub's enum has only Sql and XPath, while the real SQLXML enum also has Template,
	/// TemplateFile, UpdateGram and DiffGram command types.
	/// </summary>
	public enum SqlXmlCommandType
	{
		Sql,
		XPath
	}

	public class SqlXmlParameter
	{
		/// <summary>
		/// This stub's parameter has only Value, while the real SqlXmlParameter also has a Name
		/// property.
		/// </summary>
		public object Value { get; set; }
	}

	public class SqlXmlCommand
	{
		static readonly XNamespace Xsd = "http://www.w3.org/2001/XMLSchema";
		static readonly XNamespace Mapping = "urn:schemas-microsoft-com:mapping-schema";

		readonly string connectionString;
		readonly List<SqlXmlParameter> parameters = new List<SqlXmlParameter>();

		public SqlXmlCommand(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public string CommandText { get; set; }
		public SqlXmlCommandType CommandType { get; set; }
		public string SchemaPath { get; set; }
		public string RootTag { get; set; }
		/// <summary>
		/// In this stub ClientSideXml is stored but never read, and the XML is always built in the
		/// client. The real class uses it to choose whether FOR XML is turned into XML on the
		/// client or on the server.
		/// </summary>
		public bool ClientSideXml { get; set; }

		/// <summary>Each parameter binds, by position, to the next ? in CommandText.</summary>
		public SqlXmlParameter CreateParameter()
		{
			SqlXmlParameter param = new SqlXmlParameter();
			parameters.Add(param);
			return param;
		}

		public Stream ExecuteStream()
		{
			return CommandType == SqlXmlCommandType.XPath ? ExecuteXPath() : ExecuteSql();
		}

		Stream ExecuteSql()
		{
			int position = 0;
			string sql = Regex.Replace(CommandText, @"\s+FOR\s+XML\s+AUTO\s*$", "", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"'[^']*'|\?", m => m.Value == "?" ? "@p" + position++ : m.Value);
			Match from = Regex.Match(sql, @"\bFROM\s+(?:\[?\w+\]?\.)*\[?(\w+)", RegexOptions.IgnoreCase);
			if (!from.Success)
				throw new InvalidOperationException("FOR XML AUTO needs a table in the FROM clause.");

			SqlCommand cmd = new SqlCommand(sql);
			for (int i = 0; i < parameters.Count; i++)
				cmd.Parameters.AddWithValue("@p" + i, parameters[i].Value ?? DBNull.Value);
			return Execute(cmd, from.Groups[1].Value);
		}

		/// <summary>Reads "Element" or "Element[@attribute op literal]" against the schema at SchemaPath.</summary>
		Stream ExecuteXPath()
		{
			Match path = Regex.Match(CommandText ?? "",
				@"^\s*(\w+)\s*(?:\[\s*@(\w+)\s*(!=|<=|>=|=|<|>)\s*('[^']*'|""[^""]*""|-?\d+(?:\.\d+)?)\s*\]\s*)?$");
			if (!path.Success)
				throw new ArgumentException("The XPath cannot be read: " + CommandText);
			string elementName = path.Groups[1].Value, attributeName = path.Groups[2].Value;
			XElement element = XDocument.Load(SchemaPath).Root.Elements(Xsd + "element")
				.FirstOrDefault(e => (string)e.Attribute("name") == elementName);
			if (element == null)
				throw new ArgumentException("The schema " + SchemaPath + " has no element " + elementName + ".");

			List<string> columns = new List<string>();
			string where = null;
			foreach (XElement attribute in element.Descendants(Xsd + "attribute"))
			{
				string name = (string)attribute.Attribute("name");
				string field = (string)attribute.Attribute(Mapping + "field") ?? name;
				columns.Add("[" + field + "] AS [" + name + "]");
				if (name == attributeName)
					where = " WHERE [" + field + "] " + (path.Groups[3].Value == "!=" ? "<>" : path.Groups[3].Value) + " @p0";
			}
			SqlCommand cmd = new SqlCommand("SELECT " + string.Join(", ", columns) + " FROM ["
				+ ((string)element.Attribute(Mapping + "relation") ?? elementName) + "]" + where);
			if (path.Groups[2].Success)
			{
				if (where == null)
					throw new ArgumentException("The element " + elementName + " has no attribute " + attributeName + ".");
				string literal = path.Groups[4].Value;
				cmd.Parameters.AddWithValue("@p0", char.IsDigit(literal, literal.Length - 1)
					? (literal.Contains(".") ? (object)double.Parse(literal, CultureInfo.InvariantCulture) : int.Parse(literal))
					: literal.Substring(1, literal.Length - 2));
			}
			return Execute(cmd, elementName);
		}

		/// <summary>FOR XML AUTO: one element a row, one attribute a non-null column, wrapped in RootTag when it is set.</summary>
		Stream Execute(SqlCommand cmd, string elementName)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			builder.Remove("Provider");
			MemoryStream stm = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			using (SqlConnection conn = new SqlConnection(builder.ConnectionString))
			using (XmlWriter writer = XmlWriter.Create(stm, settings))
			{
				cmd.Connection = conn;
				conn.Open();
				if (!string.IsNullOrEmpty(RootTag))
					writer.WriteStartElement(RootTag);
				using (SqlDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						writer.WriteStartElement(XmlConvert.EncodeLocalName(elementName));
						for (int i = 0; i < reader.FieldCount; i++)
						{
							if (reader.IsDBNull(i))
								continue;
							writer.WriteStartAttribute(XmlConvert.EncodeLocalName(reader.GetName(i)));
							writer.WriteValue(reader.GetValue(i));
							writer.WriteEndAttribute();
						}
						writer.WriteEndElement();
					}
				}
				if (!string.IsNullOrEmpty(RootTag))
					writer.WriteEndElement();
			}
			stm.Position = 0;
			return stm;
		}
	}
}
