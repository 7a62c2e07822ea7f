// Stand-in for the school's server: its reporting engine. A report definition (a plain stand-in
// format: <ReportDefinition><Name/><Root/><Record/><Table/><Column name="element" source="column"/>...)
// is stored in the database's report_definitions table and run over the named table.
using System;
using System.Data;
using System.Xml;
using SYMETROServerStandIn;

namespace SYMETROReportingEngine
{
    public static class ReportingEngine
    {
        public static string ErrorMessage { get; private set; }

        /// <summary>Imports a report definition file into the database; false with ErrorMessage on failure.</summary>
        public static bool Load(string file, string server, string database, string user, string password)
        {
            try
            {
                string error;
                DataSet data = ServerDatabase.Login(server, database, user, password, out error);
                if (data == null)
                    return Fail(error);
                XmlDocument definition = new XmlDocument();
                definition.Load(file);
                string name = definition.SelectSingleNode("/ReportDefinition/Name").InnerText;
                DataTable reports = data.Tables["report_definitions"];
                if (reports == null)
                {
                    reports = data.Tables.Add("report_definitions");
                    reports.Columns.Add("name");
                    reports.Columns.Add("definition");
                }
                foreach (DataRow row in reports.Select())
                    if (Equals(row["name"], name))
                        row.Delete();
                reports.Rows.Add(name, definition.OuterXml);
                data.AcceptChanges();
                ServerDatabase.Write(data, ServerDatabase.FileName(server, database));
                ErrorMessage = "";
                return true;
            }
            catch (Exception ex)
            {
                return Fail("Cannot import " + file + ": " + ex.Message);
            }
        }

        /// <summary>Runs a stored report; on failure ErrorMessage says why and the document holds only a root.</summary>
        public static XmlDocument Run(string name, string server, string database, string user, string password)
        {
            XmlDocument doc = new XmlDocument();
            string error;
            DataSet data = ServerDatabase.Login(server, database, user, password, out error);
            XmlDocument definition = data == null ? null : Definition(data, name);
            if (definition == null)
            {
                doc.AppendChild(doc.CreateElement("Report"));
                Fail(data == null ? error : "No report named " + name);
                return doc;
            }
            XmlElement root = doc.CreateElement(definition.SelectSingleNode("/ReportDefinition/Root").InnerText);
            doc.AppendChild(root);
            DataTable table = data.Tables[definition.SelectSingleNode("/ReportDefinition/Table").InnerText];
            if (table == null)
            {
                Fail("Report " + name + " reads a table that the database lacks");
                return doc;
            }
            string record = definition.SelectSingleNode("/ReportDefinition/Record").InnerText;
            foreach (DataRow row in table.Rows)
            {
                XmlElement element = doc.CreateElement(record);
                foreach (XmlElement column in definition.SelectNodes("/ReportDefinition/Column"))
                {
                    XmlElement field = doc.CreateElement(column.GetAttribute("name"));
                    string source = column.GetAttribute("source");
                    field.InnerText = table.Columns.Contains(source) ? row[source].ToString() : "";
                    element.AppendChild(field);
                }
                root.AppendChild(element);
            }
            ErrorMessage = "";
            return doc;
        }

        static XmlDocument Definition(DataSet data, string name)
        {
            DataTable reports = data.Tables["report_definitions"];
            if (reports == null)
                return null;
            foreach (DataRow row in reports.Rows)
            {
                if (Equals(row["name"], name))
                {
                    XmlDocument definition = new XmlDocument();
                    definition.LoadXml(row["definition"].ToString());
                    return definition;
                }
            }
            return null;
        }

        static bool Fail(string error)
        {
            ErrorMessage = error;
            return false;
        }
    }
}
