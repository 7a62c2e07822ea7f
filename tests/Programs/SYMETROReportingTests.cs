/*
 * Drives the SYMETROReporting program end to end. Run copies the build output into a fresh working
 * directory beside the sample database, writes a one-job examples.json and starts the program.
 * Each test then reads the log and any output the program left. The cases cover a full successful
 * job, a failed import and report run with a near-miss attendance switch, and a job list with no
 * JobList.
 */
using System.IO;
using FenleTro;
using Xunit;

namespace SYMETRO.Tests.Programs
{
    public class SYMETROReportingTests
    {
        /// <summary>A working directory as the build leaves it (program, WriteAttendance.exe, definition file),
        /// with examples.json replaced by the given job list over data/SAMPLE.xml.</summary>
        static string Run(string jobList)
        {
            string dir = ProgramRunner.NewWorkingDirectory();
            string output = ProgramRunner.OutputOf("SYMETROReporting");
            ProgramRunner.CopyBuildOutput(output, dir);
            File.WriteAllText(Path.Combine(dir, "examples.json"), jobList);
            ProgramRunner.Run(Path.Combine(dir, "SYMETROReporting.exe"), dir);
            return dir;
        }

        /// <summary>
        /// Builds a job list holding one job over data/SAMPLE with the sample login. The three
        /// arguments are joined into the JSON text without escaping, so they must not contain
        /// quotes or backslashes.
        /// </summary>
        static string Job(string runAttendance, string import, string report)
        {
            return "{\"JobList\":{\"Job\":[{\"Server\":\"data\",\"Database\":\"SAMPLE\",\"User\":\"admin\",\"Password\":\"sample\"," +
                "\"RunAttendance\":\"" + runAttendance + "\",\"ReportsToImport\":{\"ReportDefinitionFileName\":[\"" + import + "\"]}," +
                "\"ReportsToRun\":{\"Report\":[{\"ReportName\":\"" + report + "\",\"OutputFileName\":\"out.xml\"}]}}]}}";
        }

        static string Log(string dir)
        {
            return File.ReadAllText(Path.Combine(dir, @"c:\temp\log.log"));
        }

        [Fact]
        public void RunsAttendanceImportsAndRunsTheReportAndLoadsItsPupils()
        {
            string dir = Run(Job("Yes", "SuperStarReport.definition.xml", "SuperStarReport"));

            // Each log entry ends with a newline. Carriage returns are stripped so that the
            // comparison holds whichever line ending the program writes.
            Assert.Equal("data : SAMPLE\nImported: SuperStarReport.definition.xml\nRun: SuperStarReport\n", Log(dir).Replace("\r", ""));
            Assert.True(File.Exists(Path.Combine(dir, @"c:\temp\marks1.xml")));

            Students students = new Students();
            // Reads the report's output file as pupils. The third of the five pupils is checked by
            // index, so this depends on the order in which the report writes them.
            students.Load(ProgramRunner.Load(dir, "out.xml"));
            Assert.Equal(5, students.GetStudents().Count);
            Assert.Equal("A100000000003", students.GetStudents()[2].UPN);
            Assert.Equal("Y", students.GetStudents()[2].EverInCare);
        }

        [Fact]
        public void AFailedImportAndRunAreLoggedAsFailures()
        {
            string dir = Run(Job("Yes ", "missing.xml", "NoSuchReport"));
            string log = Log(dir);

            Assert.Contains("Import failed: missing.xml - ", log);
            Assert.Contains("Run failed: NoSuchReport - No report named NoSuchReport", log);
            Assert.DoesNotContain("Imported:", log);
            // Only the exact value "Yes" runs the attendance tool.
            Assert.False(File.Exists(Path.Combine(dir, @"c:\temp\marks1.xml")));
        }

        [Fact]
        public void AMissingJobListIsLogged()
        {
            // An empty JSON object has no JobList. The expected result is the
            // NullReferenceException type name in the log rather than an unlogged failure.
            string dir = Run("{}");

            Assert.Contains("NullReferenceException", Log(dir));
        }
    }
}
