// Stand-in for the school's server: its interface library (login, attendance reads, assembly
// resolution). Every answer is computed from the database file the login named.
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml;
using SYMETROServerStandIn;

namespace SYMETROInterface
{
    public static class LoginHelper
    {
        public static string ErrorMessage { get; private set; }

        internal static DataSet Database { get; private set; }

        public static bool SIMSlogin(string server, string database, string user, string password)
        {
            string error;
            Database = ServerDatabase.Login(server, database, user, password, out error);
            ErrorMessage = error;
            return Database != null;
        }
    }

    public static class Attendance
    {
        /// <summary>The marks whose date lies on the days from start to end.</summary>
        public static XmlDocument GetAttendanceRead(DateTime start, DateTime end)
        {
            return Marks("date", start.Date, end);
        }

        /// <summary>The marks whose change time lies within the range.</summary>
        public static XmlDocument GetChangedAttendanceRead(DateTime start, DateTime end)
        {
            return Marks("changed_on", start, end);
        }

        static XmlDocument Marks(string column, DateTime start, DateTime end)
        {
            if (LoginHelper.Database == null)
                throw new InvalidOperationException("Not logged in");
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("AttendanceMarks");
            doc.AppendChild(root);
            DataTable marks = LoginHelper.Database.Tables["attendance_marks"];
            if (marks == null)
                return doc;
            foreach (DataRow row in marks.Rows)
            {
                DateTime when = ServerDatabase.Date(row[column]);
                if (when < start || when > end)
                    continue;
                XmlElement mark = doc.CreateElement("Mark");
                foreach (DataColumn c in marks.Columns)
                    mark.SetAttribute(c.ColumnName, row[c].ToString());
                root.AppendChild(mark);
            }
            return doc;
        }
    }

    public static class SYMETRODllResolution
    {
        static bool added;

        /// <summary>Loads the server's assemblies from its install folder: here the program's own folder.</summary>
        public static void AddSYMETRODllResolution()
        {
            if (added)
                return;
            added = true;
            AppDomain.CurrentDomain.AssemblyResolve += delegate (object sender, ResolveEventArgs args)
            {
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }
    }
}
