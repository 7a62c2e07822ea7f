// Stand-in for the school's server: the stored procedures of its database (the GDPR erase of leavers
// and its job control), run over the tables of the database file. A data area (data_domains) names
// the table that holds its rows of a pupil's data; a row with an outstanding balance is never erased.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace SYMETROServerStandIn
{
    class StoredProcedures
    {
        const string Running = "Running";

        readonly string name;
        readonly DataSet data;
        readonly IDataParameterCollection parameters;

        public StoredProcedures(string name, DataSet data, IDataParameterCollection parameters)
        {
            this.name = name;
            this.data = data;
            this.parameters = parameters;
        }

        public DataTable[] Run()
        {
            switch (name)
            {
                case "symetro.gdpr_pix_load_student_domains": return LoadStudentDomains();
                case "symetro.gdpr_pix_load_students": return LoadStudents();
                case "symetro.gdpr_pix_load_agreement_text": return new[] { Copy(Result("agreement_text", typeof(string)), Table("agreement_text").Rows, "text") };
                case "symetro.gdpr_pix_bulk_delete_student": return BulkDeleteStudent();
                case "symetro.gdpr_pix_job_control_get_running_job": return Jobs(Job(null));
                case "symetro.gdpr_pix_job_control_get_job": return Jobs(Job(Parameter("@job_id")));
                case "symetro.gdpr_pix_job_control_stop_running_job": return StopRunningJob();
            }
            // An unknown name throws InvalidOperationException here, where SQL Server raises a
            // SqlException with this message.
            throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
        }

        DataTable[] LoadStudentDomains()
        {
            DataTable domains = Copy(Result("domain", typeof(string), "hoverhelp", typeof(string)), Table("data_domains").Rows, "domain", "hoverhelp");
            DataTable years = Result("eventID", typeof(int), "description", typeof(string), "eventStart", typeof(DateTime), "eventEnd", typeof(DateTime));
            return new[] { domains, Copy(years, Table("academic_years").Rows, "event_id", "description", "event_start", "event_end") };
        }

        /// <summary>Leavers who left before the date and have data in the selected areas (any, to delete the whole record).</summary>
        DataTable[] LoadStudents()
        {
            DateTime before = Convert.ToDateTime(Parameter("@left_before_date"));
            bool wholeRecord = Convert.ToBoolean(Parameter("@delete_student_record"));
            List<string> areas = AreaTables(wholeRecord);
            DataTable students = Result("person_id", typeof(int), "surname", typeof(string), "forename", typeof(string), "gender", typeof(string),
                "name", typeof(string), "dateOfBirth", typeof(DateTime), "age", typeof(int), "academicYearOfLeaving", typeof(string),
                "protected", typeof(bool), "everInCare", typeof(bool), "everSEN", typeof(bool), "oustanding_fees", typeof(bool), "ever_dinner_money", typeof(bool));
            foreach (DataRow pupil in Leavers())
            {
                string id = Text(pupil, "person_id");
                DateTime left = Date(Text(pupil, "date_of_leaving"));
                if (left >= before || !wholeRecord && !areas.Any(area => Rows(area, id).Any()))
                    continue;
                DateTime born = Date(Text(pupil, "date_of_birth"));
                int age = DateTime.Today.Year - born.Year - (DateTime.Today < born.AddYears(DateTime.Today.Year - born.Year) ? 1 : 0);
                DataRow year = Table("academic_years").Rows.Cast<DataRow>().FirstOrDefault(y => Date(Text(y, "event_start")) <= left && left <= Date(Text(y, "event_end")));
                students.Rows.Add(int.Parse(id), pupil["surname"], pupil["forename"], pupil["gender"], pupil["surname"] + ", " + pupil["forename"], born, age,
                    year == null ? null : year["description"], Text(pupil, "protected") == "Y", Text(pupil, "ever_in_care") == "Y", Text(pupil, "ever_sen") == "Y",
                    Rows("fee_accounts", id).Any(Owed), Rows("dinner_money", id).Any());
            }
            return new[] { students };
        }

        /// <summary>Records a job, erases the selected leavers' data in the areas (and their record) and finishes the job with its counts.</summary>
        DataTable[] BulkDeleteStudent()
        {
            bool wholeRecord = Convert.ToBoolean(Parameter("@delete_student_record"));
            List<string> areas = AreaTables(wholeRecord);
            List<string> students = Values(Parameter("@student_xml"), "person_id");
            DataTable jobs = Table("gdpr_jobs");
            DataRow job = jobs.Rows.Add();
            Set(job, "gdpr_job_id", jobs.Rows.Cast<DataRow>().Max(j => Text(j, "gdpr_job_id") == "" ? 0 : int.Parse(Text(j, "gdpr_job_id"))) + 1);
            Set(job, "user_id", Parameter("@user_id"));
            Set(job, "academic_year", Parameter("@academic_year"));
            Set(job, "date_started", DateTime.Now);
            Set(job, "job_status", Running);
            Set(job, "person_total", students.Count);
            int erased = 0;
            foreach (string id in students)
            {
                DataRow pupil = Leavers().FirstOrDefault(p => Text(p, "person_id") == id);
                if (pupil == null)
                    continue;
                foreach (string area in areas)
                    foreach (DataRow row in Rows(area, id).Where(r => !Owed(r)).ToList())
                        row.Table.Rows.Remove(row);
                if (wholeRecord)
                    pupil.Table.Rows.Remove(pupil);
                erased++;
            }
            Set(job, "person_count", erased);
            Set(job, "job_status", "Completed");
            Set(job, "date_finished", DateTime.Now);
            return new DataTable[0];
        }

        DataTable[] StopRunningJob()
        {
            foreach (DataRow job in Job(Parameter("@jobid")).Where(j => Text(j, "job_status") == Running))
            {
                Set(job, "job_status", "Stopped");
                Set(job, "date_finished", DateTime.Now);
            }
            return new DataTable[0];
        }

        /// <summary>The job with the id, or the running jobs when the id is null.</summary>
        IEnumerable<DataRow> Job(object id)
        {
            string text = id == null ? null : Convert.ToString(id, CultureInfo.InvariantCulture);
            return Table("gdpr_jobs").Rows.Cast<DataRow>().Where(j => text == null ? Text(j, "job_status") == Running : Text(j, "gdpr_job_id") == text).ToList();
        }

        DataTable[] Jobs(IEnumerable<DataRow> jobs)
        {
            DataTable result = Result("gdpr_job_id", typeof(int), "user_id", typeof(int), "users_name", typeof(string), "date_started", typeof(DateTime),
                "date_finished", typeof(DateTime), "job_status", typeof(string), "person_count", typeof(int), "person_total", typeof(int), "error_message", typeof(string));
            Copy(result, jobs, "gdpr_job_id", "user_id", "", "date_started", "date_finished", "job_status", "person_count", "person_total", "error_message");
            foreach (DataRow row in result.Rows)
            {
                DataRow user = Table("users").Rows.Cast<DataRow>().FirstOrDefault(u => Text(u, "user_id") == row["user_id"].ToString());
                row["users_name"] = user == null ? DBNull.Value : user["user_name"];
            }
            return new[] { result };
        }

        IEnumerable<DataRow> Leavers()
        {
            return Table("pupils").Rows.Cast<DataRow>().Where(p => Text(p, "date_of_leaving") != "");
        }

        /// <summary>The tables of the data areas named by @data_domain_xml, or of every area.</summary>
        List<string> AreaTables(bool all)
        {
            List<string> selected = Values(Parameter("@data_domain_xml"), "domain");
            return Table("data_domains").Rows.Cast<DataRow>().Where(d => all || selected.Contains(Text(d, "domain"))).Select(d => Text(d, "table_name")).ToList();
        }

        IEnumerable<DataRow> Rows(string table, string personId)
        {
            return Table(table).Rows.Cast<DataRow>().Where(r => Text(r, "person_id") == personId);
        }

        static bool Owed(DataRow row)
        {
            return Text(row, "balance") != "" && decimal.Parse(Text(row, "balance"), CultureInfo.InvariantCulture) > 0;
        }

        object Parameter(string parameterName)
        {
            IDataParameter parameter = (IDataParameter)parameters[parameterName];
            if (parameter == null)
                throw new InvalidOperationException("Procedure or function '" + name + "' expects parameter '" + parameterName + "', which was not supplied.");
            return parameter.Value;
        }

        /// <summary>The values of a column in an XML parameter: &lt;ROOT&gt;&lt;ROW column="value"/&gt;...&lt;/ROOT&gt;.</summary>
        static List<string> Values(object xml, string column)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml.ToString());
            return doc.SelectNodes("/ROOT/ROW/@" + column).Cast<XmlNode>().Select(a => a.Value).ToList();
        }

        /// <summary>A table of the file; a table without rows is absent from the file, so it is added empty.</summary>
        DataTable Table(string table)
        {
            return data.Tables[table] ?? data.Tables.Add(table);
        }

        /// <summary>The stored text of a column: "" when null or when no row of the file held the column.</summary>
        static string Text(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? row[column].ToString() : "";
        }

        static void Set(DataRow row, string column, object value)
        {
            if (!row.Table.Columns.Contains(column))
                row.Table.Columns.Add(column);
            row[column] = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static DateTime Date(string text)
        {
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        static DataTable Result(params object[] columns)
        {
            DataTable result = new DataTable();
            for (int i = 0; i < columns.Length; i += 2)
                result.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            return result;
        }

        /// <summary>Adds a result row per stored row, column i typed from the stored column sources[i] ("" leaves it null).</summary>
        static DataTable Copy(DataTable result, IEnumerable rows, params string[] sources)
        {
            foreach (DataRow row in rows)
            {
                DataRow copy = result.Rows.Add();
                for (int i = 0; i < sources.Length; i++)
                {
                    string text = Text(row, sources[i]);
                    if (text != "")
                        copy[i] = Convert.ChangeType(text, result.Columns[i].DataType, CultureInfo.InvariantCulture);
                }
            }
            return result;
        }
    }
}
