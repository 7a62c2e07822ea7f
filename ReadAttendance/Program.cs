/*
 * Signs in using the first four command-line arguments as server, database, user and password,
 * then times four ways of reading attendance marks and saves each result as XML under c:\temp.
 * Main stores the arguments, registers the SYMETRO DLL resolver and then calls AnyOtherFunction,
 * printing any exception thrown on the way.
 */
using SYMETROInterface;
using System;
using System.Xml;


namespace ReadAttendance
{
    class Program
    {
        /// <summary>
        /// The four connection properties index this array, so fewer than four arguments throws
        /// IndexOutOfRangeException on first use, which Main catches and prints.
        /// </summary>
        static string[] Args;

        static string Server
        {
            get { return Args[0]; }
        }
        static string Database
        {
            get { return Args[1]; }
        }
        static string User
        {
            get { return Args[2]; }
        }
        static string Password
        {
            get { return Args[3]; }
        }


        /// <summary>
        /// Re-parsed on every access; this window is shared by the API read and the first
        /// change-track read.
        /// </summary>
        static DateTime Start
        {
            get { return DateTime.Parse("2021-09-01T00:00:01"); }

        }

        static DateTime End
        {
            get { return DateTime.Parse("2021-12-31T00:00:01"); }

        }

        static void Main(string[] args)
        {
            //MUST BE FIRST!
            Args = args;
            
            try
            {
                // The resolver must be registered before any SYMETRO type is touched. The SYMETRO calls
                // sit in a separate method so their assemblies are only loaded when that method is
                // compiled, after this line.
                SYMETRODllResolution.AddSYMETRODllResolution();
                AnyOtherFunction();
            }
            catch (Exception x)
            {
                Console.WriteLine(x.ToString());
            }
        }

        static void AnyOtherFunction()
        {
            // Login time is measured from here to the end value taken once SIMSlogin returns true.
            DateTime start = DateTime.Now;
            if (LoginHelper.SIMSlogin(Server, Database, User, Password))
            {
                DateTime end = DateTime.Now;
                Console.WriteLine("Time Taken Login:  " + (end - start).ToString());

                XmlDocument attendanceMarks = Attendance.GetAttendanceRead(Start, End);

                // Taken before Save, so the "via API" figure leaves out the file write.
                DateTime end2 = DateTime.Now;
                attendanceMarks.Save(@"c:\temp\marks1.xml");

                Console.WriteLine("Time Taken via API:  " + (end2 - end).ToString());

                DateTime start2 = DateTime.Now;
                // Passes the credentials again instead of relying on the earlier login; only the
                // Run call is timed.
                XmlDocument reportMarks = SYMETROReportingEngine.ReportingEngine.Run("NORVELOR_ATTENDANCE_SUBCODE - SAMPLE", Server, Database, User, Password);
                DateTime end3 = DateTime.Now;
                Console.WriteLine("Time Taken via CommandReporter :  " + (end3 - start2).ToString());
                reportMarks.Save(@"c:\temp\marks2.xml");
                
                DateTime start4 = DateTime.Now;
                XmlDocument changedMarks = Attendance.GetChangedAttendanceRead(Start, End);

                DateTime end4 = DateTime.Now;
                Console.WriteLine("Time Taken via Change track :  " + (end4 - start4).ToString());
                changedMarks.Save(@"c:\temp\marks3.xml");

                DateTime start5 = DateTime.Now;
                // Change-tracked read from midnight today up to the current time.
                XmlDocument todaysChangedMarks = Attendance.GetChangedAttendanceRead(DateTime.Today, DateTime.Now);

                DateTime end5 = DateTime.Now;
                Console.WriteLine("Time Taken via Change track just for today:  " + (end5 - start5).ToString());
                todaysChangedMarks.Save(@"c:\temp\marks4.xml");


            }
            else
            {
                Console.WriteLine(LoginHelper.ErrorMessage);
            }
            // Both branches reach these reads, which keep the console open; an exception skips
            // them.
            Console.ReadLine();
            Console.ReadLine();

        }

    }
}
