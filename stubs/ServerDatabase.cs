// Stand-in for the school's server: its SQL Server database. Each database is one DataSet XML file,
// <server>/<database>.xml, where the server value names the folder that holds the files.
using System;
using System.Data;
using System.IO;

namespace SYMETROServerStandIn
{
    public static class ServerDatabase
    {
        public static string FileName(string server, string database)
        {
            return Path.Combine(server ?? "", (database ?? "") + ".xml");
        }

        /// <summary>
        /// Reads the database file; null with the reason in error when it is missing or the user and
        /// password match no row of the users table.
        /// </summary>
        public static DataSet Login(string server, string database, string user, string password, out string error)
        {
            string file = FileName(server, database);
            if (!File.Exists(file))
            {
                error = "Cannot connect: no database " + database + " on server " + server;
                return null;
            }
            DataSet data = Read(file);
            DataTable users = data.Tables["users"];
            if (users != null)
            {
                foreach (DataRow row in users.Rows)
                {
                    if (Equals(row["user_name"], user) && Equals(row["password"], password))
                    {
                        error = "";
                        return data;
                    }
                }
            }
            error = "Login failed for user " + user + ": wrong user name or password";
            return null;
        }

        public static DataSet Read(string file)
        {
            DataSet data = new DataSet();
            data.ReadXml(file);
            return data;
        }

        public static void Write(DataSet data, string file)
        {
            data.WriteXml(file);
        }

        public static DateTime Date(object value)
        {
            return DateTime.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
