/*
 * Reads a list of database jobs from examples.json in the current directory and logs the outcome
 * of each job. For every job, Main may launch an attendance writer, then imports report
 * definitions, then runs reports, each against that job's server, database and credentials. Import
 * success comes from ReportingEngine.Load's return value, while run success is read from
 * ReportingEngine.ErrorMessage after each Run. Any exception stops the whole batch once it is
 * logged.
 */
using System;
using System.Collections.Generic;
using SYMETROReportingEngine;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace SYMETROReporting
{
    public class ReportsToImport
    {
        public List<string> ReportDefinitionFileName { get; set; }
    }

    public class Report
    {
        public string ReportName { get; set; }
        public string OutputFileName { get; set; }
    }

    public class ReportsToRun
    {
        public List<Report> Report { get; set; }
    }

    public class Job
    {
        public string Server { get; set; }
        public string Database { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public ReportsToImport ReportsToImport { get; set; }
        public ReportsToRun ReportsToRun { get; set; }
        public string RunAttendance { get; set; }
        
    }

    public class JobList
    {
        public List<Job> Job { get; set; }
    }

    public class Root
    {
        public JobList JobList { get; set; }
    }




    class Program
    {
        /// <summary>
        /// Reads the whole file as one string. A missing file throws, and Main catches and logs
        /// that.
        /// </summary>
        static string GetJobList()
        {
            string sPath = System.IO.Path.Combine(System.Environment.CurrentDirectory, "examples.json");
            string jsonString = "";

            using (StreamReader r = new StreamReader(sPath))

            {
                jsonString = r.ReadToEnd();

            }
            return jsonString;
        }
        static void Main(string[] args)
        {
            string logFile = @"c:\temp\log.log";
            // The writer is opened outside the try, so entries from every job and any final
            // exception land in one file. That file is overwritten at each start.
            using (StreamWriter w = new StreamWriter(logFile))
            {
                try
                {
                    string jsonString = GetJobList();
                    Root deserialized = JsonConvert.DeserializeObject<Root>(jsonString);


                    foreach (Job j in deserialized.JobList.Job)
                    {
                        w.WriteLine(j.Server + " : " + j.Database);

                        // Only the exact, case-sensitive value "Yes" starts attendance. A missing
                        // property is null and skips it.
                        if (j.RunAttendance != null && j.RunAttendance == "Yes")
                        {
                            DoAttendance(j.Server, j.Database, j.User, j.Password);
                        }
                        // Either section may be left out of a job and is skipped when null, so a
                        // job can do imports only, runs only, or neither.
                        if (j.ReportsToImport != null)
                        {
                            foreach (string s in j.ReportsToImport.ReportDefinitionFileName)
                            {
                                // A failed import is logged with the engine's reason.
                                if (ReportingEngine.Load(s, j.Server, j.Database, j.User, j.Password) == true)
                                {
                                    w.WriteLine("Imported: " + s);
                                }
                                else
                                {
                                    w.WriteLine("Import failed: " + s + " - " + ReportingEngine.ErrorMessage);
                                }
                            }
                        }

                        if (j.ReportsToRun != null)
                        {
                            foreach (Report r in j.ReportsToRun.Report)
                            {

                                // The result is saved to OutputFileName before ErrorMessage is
                                // checked, so the file is written even when the log then reports a
                                // failure.
                                XmlDocument report = SYMETROReportingEngine.ReportingEngine.Run(r.ReportName, j.Server, j.Database, j.User, j.Password);
                                report.Save(r.OutputFileName);
                                if (ReportingEngine.ErrorMessage == "")
                                {
                                    w.WriteLine("Run: " + r.ReportName);
                                }
                                else
                                {
                                    w.WriteLine("Run failed: " + r.ReportName + " - " + ReportingEngine.ErrorMessage);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    w.WriteLine(ex.ToString());
                    w.Flush();
                    w.Close();
                    return;
                }
            }
        }
        /// <summary>
        /// Wraps a value in double quotes for a Windows command line. Backslashes before a quote
        /// are doubled and the quote is escaped, and trailing backslashes are doubled so they
        /// cannot escape the closing quote. For example, a\"b becomes "a\\\"b", C:\dir\ becomes
        /// "C:\dir\\", and null becomes "".
        /// </summary>
        static string QuoteArgument(string value)
        {
            if (value == null)
            {
                value = "";
            }
            string escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }
        static void DoAttendance(string Server, string Database, string User, string Password)
        {
            string args = QuoteArgument(Server) + " " + QuoteArgument(Database) + " " + QuoteArgument(User) + " " + QuoteArgument(Password);
            string sPath = System.IO.Path.Combine(System.Environment.CurrentDirectory, "WriteAttendance.exe");
            // When WriteAttendance.exe is not in the current directory, the attendance step does
            // nothing.
            if (System.IO.File.Exists(sPath) == true)
            {
                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo.UseShellExecute = false;
                myProcess.StartInfo.CreateNoWindow = true;
                myProcess.StartInfo.RedirectStandardOutput = true;
                myProcess.StartInfo.ErrorDialog = true;
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                myProcess.StartInfo.FileName = System.IO.Path.Combine(new string[] { sPath });
                myProcess.StartInfo.Arguments = args;

                try
                {
                    myProcess.Start();
                }
                catch (Exception ex)
                {
                    // A start failure goes to the console, not the log file, and the job carries
                    // on with its imports.
                    Console.WriteLine("Error - " + ex.ToString());
                    return;
                }




                // Standard output is read to the end before WaitForExit, so the child cannot stall
                // on a full output pipe while this process waits. Main does not continue until the
                // child exits.
                string stringOutput = myProcess.StandardOutput.ReadToEnd();
                myProcess.WaitForExit();

            }

        }

    }
}
