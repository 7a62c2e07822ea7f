using System;
using System.Threading;
using SYMETRO.Data;
using SYMETRO.Entities;
using SYMETRO.Processes;
using SYMETROServerStandIn;

namespace GdprEraseExample
{
    /// <summary>
    /// Erases the data of two leavers of the latest academic year and follows the erase job:
    /// mono GdprEraseExample.exe SERVER DATABASE (on the stand-in: the folder of the database files and the database's name).
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // As the program's start does: connect the database and set the user who logged in.
            Cache.CurrentDatabase = new Database(new ServerConnection(args[0], args[1]));
            Cache.CurrentUser = new User { UserID = 1, UserName = "admin" };

            DeletePersonRoleData erase = new DeletePersonRoleData();
            foreach (DataDomain domain in erase.Domains)
                Console.WriteLine(domain.Hoverhelp.Replace("\r", Environment.NewLine));
            erase.SelectedAcademicYear = erase.AcadYears[erase.AcadYears.Count - 1];
            erase.SelectedDomains = erase.Domains.ConvertAll(d => d.Name);
            PrintLeavers(erase);

            erase.ClearSelectedStudents();
            erase.Students.GetRange(0, Math.Min(2, erase.Students.Count)).ForEach(s => s.Selected = true);
            Console.WriteLine(erase.GetDeleteConfirmationText(false) + Environment.NewLine);
            Console.WriteLine(erase.GetLegalDisclaimerText() + Environment.NewLine);
            erase.Delete();

            GdprDeleteProcess jobs = new GdprDeleteProcess();
            while (Cache.GDPRStudentDeleteRunning)
            {
                GdprDeleteJob job = jobs.UpdateCurrentJob();
                Console.WriteLine(job == null ? "Erase under way; no job running on the server now" : string.Format("Job {0}: {1}, {2} of {3}", job.Id, job.Status, job.PersonCount, job.PersonTotal));
                Thread.Sleep(200);
            }
            Console.WriteLine("Erase finished; running job: " + (jobs.GetRunningJob() == null ? "none" : "still one"));
            PrintLeavers(erase);
        }

        static void PrintLeavers(DeletePersonRoleData erase)
        {
            erase.LoadStudents();
            Console.WriteLine(Environment.NewLine + "Leavers of " + erase.SelectedAcademicYear.Description + " or before with data in " + string.Join(", ", erase.SelectedDomains) + ":");
            foreach (PersonDeleteDomainPerson s in erase.Students)
                Console.WriteLine("{0} {1}, left {2}{3}{4}{5}", s.ID, s.DisplayName, s.AcademicYearOfLeaving, s.Protected ? ", protected" : "", s.EverSEN == "" ? "" : ", ever SEN", s.OutstandingFees == "" ? "" : ", owes fees");
            Console.WriteLine();
        }
    }
}
