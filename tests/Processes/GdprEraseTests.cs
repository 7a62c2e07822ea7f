/*
 * Runs the GDPR erase of leavers against a fresh copy of the sample database, stored as an XML
 * DataSet file. DeletePersonRoleData takes an academic year and a set of areas, loads the leavers
 * with data there, tracks which are selected, builds the confirmation text and starts the delete.
 * GdprDeleteProcess follows and stops the rows of the gdpr_jobs table. Each test starts with
 * Connect, which resets the static Cache database, user and running flag. Edit rewrites the file
 * between steps, and Erase polls Cache.GDPRStudentDeleteRunning before results are read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using SYMETRO.Data;
using SYMETRO.Entities;
using SYMETRO.Processes;
using SYMETRO.Tests.Programs;
using SYMETROServerStandIn;
using Xunit;

namespace SYMETRO.Tests.Processes
{
    /// <summary>The GDPR erase of leavers and its job control, on a copy of the sample database (leavers 1001, 1002 and 1004).</summary>
    public class GdprEraseTests
    {
        /// <summary>
        /// The area names in the order erase.Domains lists them.
        /// </summary>
        static readonly List<string> AllAreas = new List<string> { "Attendance", "Dinner Money", "Fees Billing" };

        /// <summary>Connects the database to a new copy of the sample database, as user 1; returns the copy's file.</summary>
        static string Connect()
        {
            // Each call makes a new working directory, so edits and erases in one test never reach
            // another.
            string data = Path.Combine(ProgramRunner.NewWorkingDirectory(), "data");
            Cache.CurrentDatabase = new Database(new ServerConnection(data, "SAMPLE"));
            Cache.CurrentUser = new User { UserID = 1 };
            // Clears the static running flag, which another test may have left set.
            Cache.GDPRStudentDeleteRunning = false;
            return Path.Combine(data, "SAMPLE.xml");
        }

        /// <summary>Changes the database file as the school's other work would.</summary>
        static void Edit(string file, Action<DataSet> change)
        {
            // The whole file is read, changed by the caller, and written back in place.
            DataSet data = new DataSet();
            data.ReadXml(file);
            change(data);
            data.WriteXml(file);
        }

        /// <summary>The leavers of 2022/2023 with data in the areas, the ones with the ids selected.</summary>
        static DeletePersonRoleData Load(List<string> areas, bool deleteRecord, params int[] selected)
        {
            DeletePersonRoleData erase = new DeletePersonRoleData();
            // Index 3 is 2022/2023.
            erase.SelectedAcademicYear = erase.AcadYears[3];
            erase.SelectedDomains = areas;
            erase.LoadStudents(deleteRecord);
            // Selection is set outright: only the listed ids end up selected, and any preselected
            // leaver not listed is cleared.
            erase.Students.ForEach(s => s.Selected = Array.IndexOf(selected, s.ID) >= 0);
            return erase;
        }

        static List<int> Ids(DeletePersonRoleData erase)
        {
            return erase.Students.ConvertAll(s => s.ID);
        }

        static async Task Erase(DeletePersonRoleData erase, bool deleteRecord)
        {
            erase.Delete(deleteRecord);
            // Waits until the flag clears, for at most 1000 waits of 10 ms (about 10 seconds). A
            // timeout does not fail here; the assertions that follow do.
            for (int i = 0; i < 1000 && Cache.GDPRStudentDeleteRunning; i++)
                await Task.Delay(10);
        }

        [Fact]
        public async Task TheSelectedLeaversDataIsErasedAndTheRunningFlagCleared()
        {
            Connect();
            DeletePersonRoleData erase = new DeletePersonRoleData();
            Assert.Equal(AllAreas, erase.Domains.ConvertAll(d => d.Name));
            Assert.Equal("2022/2023", erase.AcadYears[3].Description);
            erase.SelectedAcademicYear = erase.AcadYears[3];
            erase.SelectedDomains = new List<string> { "Attendance", "Dinner Money" };
            erase.LoadStudents();
            // Only the leaver without SEN, care, protection, fees or meals starts selected.
            Assert.Equal(new[] { 1001, 1002, 1004 }, Ids(erase));
            // Of the three leavers only 1001 starts selected.
            Assert.Equal(new[] { true, false, false }, erase.Students.ConvertAll(s => s.Selected));
            // Adding 1002 makes two students, and the text counts 1 'Ever SEN'.
            erase.Students[1].Selected = true;

            // With false, the text names the chosen areas.
            Assert.Equal("You are about to permanently delete data for 2 students who left within or before 2022/2023\r\n\r\n"
                + "All data from the following areas will be deleted: Attendance, Dinner Money.\r\n\r\nWARNING: This includes 1 'Ever SEN'",
                erase.GetDeleteConfirmationText(false));
            Assert.StartsWith("I confirm", erase.GetLegalDisclaimerText());
            await Erase(erase, false);

            Assert.False(Cache.GDPRStudentDeleteRunning);
            erase.LoadStudents();
            // 1001 and 1002 no longer have data in those areas, so only 1004 loads.
            Assert.Equal(new[] { 1004 }, Ids(erase));
        }

        [Fact]
        public void TheRunningJobIsFollowedAndStoppedButKeptWhileAnEraseRuns()
        {
            string file = Connect();
            // Adds job 2 for user 1 with status Running, person count 0 and total 3. The job reads
            // back with user name admin.
            Edit(file, data => data.Tables["gdpr_jobs"].Rows.Add("2", "1", "2022/23", "2023-09-04T10:00:00", null, "Running", "0", "3"));
            GdprDeleteProcess process = new GdprDeleteProcess();
            GdprDeleteJob job = process.UpdateCurrentJob();
            Assert.Equal(new object[] { 2, "admin", "Running", 0, 3 }, new object[] { job.Id, job.UsersName, job.Status, job.PersonCount, job.PersonTotal });

            Edit(file, data => data.Tables["gdpr_jobs"].Select("gdpr_job_id = '2'")[0]["person_count"] = "2");
            // The same job object is returned, with its person count refreshed from the file.
            Assert.Same(job, process.UpdateCurrentJob());
            Assert.Equal(2, job.PersonCount);

            // While an erase is marked as running, StopRunningJob keeps CurrentJob and the job
            // reads back as Stopped.
            Cache.GDPRStudentDeleteRunning = true;
            process.StopRunningJob();
            Assert.Equal(2, process.CurrentJob.Id);
            Assert.Equal("Stopped", process.UpdateCurrentJob().Status);

            // With the flag clear, stopping drops CurrentJob, and no running job remains, not even
            // the newly added job 3.
            Cache.GDPRStudentDeleteRunning = false;
            Edit(file, data => data.Tables["gdpr_jobs"].Rows.Add("3", "1", "2022/23", "2023-09-05T10:00:00", null, "Running", "0", "1"));
            process.StopRunningJob();
            Assert.Null(process.CurrentJob);
            Assert.Null(process.GetRunningJob());
        }

        [Fact]
        public async Task WithNoAreasSelectedNothingIsLoadedOrErased()
        {
            Connect();
            // With no areas chosen, no leavers load.
            Assert.Empty(Load(new List<string>(), true).Students);

            DeletePersonRoleData erase = Load(AllAreas, true, 1001);
            // Emptying the areas after selection makes Erase remove nothing, so all three leavers
            // still load.
            erase.SelectedDomains = new List<string>();
            await Erase(erase, true);
            erase.SelectedDomains = AllAreas;
            erase.LoadStudents(true);
            Assert.Equal(new[] { 1001, 1002, 1004 }, Ids(erase));
        }

        [Fact]
        public void TheConfirmationTextWarnsOfSenCareAndFeesWithItsPlurals()
        {
            // Marks 1004 as ever in care.
            Edit(Connect(), data => data.Tables["pupils"].Select("person_id = '1004'")[0]["ever_in_care"] = "Y");

            // For one student, with true: singular wording, "All data will be removed" and the
            // retention note in place of the area list.
            Assert.Equal("You are about to permanently delete data for 1 student who left within or before 2022/2023\r\n\r\nAll data will be removed. "
                + "(Note: Personal data will be retained for any student also recorded as an Employee, Contact, Enquirer, Agent and / or Bill Payer)",
                Load(AllAreas, true, 1001).GetDeleteConfirmationText(true));

            // For 1002 and 1004, with false: plural wording, the SEN and care warnings, and a
            // closing note that fees data for one student stays because of an outstanding balance.
            string text = Load(AllAreas, false, 1002, 1004).GetDeleteConfirmationText(false);
            Assert.Contains("for 2 students who left", text);
            Assert.Contains("\r\n\r\nWARNING: This includes 2 'Ever SEN' and 1 'Ever in Care'\r\n\r\n", text);
            Assert.EndsWith("ATTENTION: 'Fees Billing' data for 1 student will not be removed as they have an outstanding balance", text);
        }

        [Fact]
        public void TheSelectedCountsCountOnlyTheSelectedLeavers()
        {
            Edit(Connect(), data => data.Tables["pupils"].Select("person_id = '1004'")[0]["ever_in_care"] = "Y");
            DeletePersonRoleData erase = Load(AllAreas, false, 1001);

            // With only 1001 selected, the counts are 1 and zeros. Selecting all three gives 3
            // selected, 1 with dinner money, 1 in care, 2 SEN and 1 with outstanding fees.
            Assert.Equal(new[] { 1, 0, 0, 0, 0 }, new[] { erase.SelectedStudentCount(), erase.SelectedStudentWithDinnerMoneyCount(),
                erase.SelectedStudentsWithEverIncareCount(), erase.SelectedStudentWithEverSENCount(), erase.SelectedStudentWithOutstandingFeesCount() });
            erase.Students.ForEach(s => s.Selected = true);
            Assert.Equal(new[] { 3, 1, 1, 2, 1 }, new[] { erase.SelectedStudentCount(), erase.SelectedStudentWithDinnerMoneyCount(),
                erase.SelectedStudentsWithEverIncareCount(), erase.SelectedStudentWithEverSENCount(), erase.SelectedStudentWithOutstandingFeesCount() });
        }

        [Fact]
        public async Task TheJobRecordsTheAcademicYearWithATwoDigitSecondYear()
        {
            string file = Connect();
            DeletePersonRoleData erase = Load(AllAreas, false, 1001);
            // A year from 2008 to 2009 is set directly instead of one from AcadYears.
            erase.SelectedAcademicYear = new PersonDeleteDomainAcad(Tables.Make("eventID, description, eventStart, eventEnd",
                Tables.Row(9, "2008/2009", new DateTime(2008, 9, 1), new DateTime(2009, 8, 31))).Rows[0]);
            await Erase(erase, false);

            DataSet data = new DataSet();
            data.ReadXml(file);
            // The job row written by Erase stores the year as "2008/09", with the second year in
            // two digits.
            Assert.Equal("2008/09", data.Tables["gdpr_jobs"].Select("gdpr_job_id = '2'")[0]["academic_year"]);
        }
    }
}
