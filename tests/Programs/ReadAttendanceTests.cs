/*
 * Runs the built ReadAttendance program on a fresh copy of the sample database. It checks the
 * timing lines the program prints and the four marks files it writes, first with the sample login
 * and then with a wrong password.
 */
using System.IO;
using Xunit;

namespace SYMETRO.Tests.Programs
{
    public class ReadAttendanceTests
    {
        static readonly string Exe = Path.Combine(ProgramRunner.OutputOf("ReadAttendance"), "ReadAttendance.exe");

        /// <summary>
        /// Counts the nodes an XPath selects in an XML file in the working directory. Path.Combine
        /// returns the file path alone when that path is rooted. Load opens the file with
        /// File.OpenRead, so a missing file throws instead of counting zero.
        /// </summary>
        static int Count(string dir, string file, string xpath)
        {
            return ProgramRunner.Load(dir, file).SelectNodes(xpath).Count;
        }

        [Fact]
        public void WritesTheFourMarksFilesFromTheSampleDatabase()
        {
            string dir = ProgramRunner.NewWorkingDirectory();
            string output = ProgramRunner.Run(Exe, dir, "data", "SAMPLE", "admin", "sample");

            Assert.Contains("Time Taken Login:", output);
            Assert.Contains("Time Taken via Change track just for today:", output);
            // Eight of the nine marks fall in autumn 2021; the report reads all nine.
            Assert.Equal(8, Count(dir, @"c:\temp\marks1.xml", "/AttendanceMarks/Mark"));
            Assert.Equal(9, Count(dir, @"c:\temp\marks2.xml", "/AttendanceReport/Mark"));
            // Two of the term's marks were changed after the term, one mark lies outside it.
            Assert.Equal(6, Count(dir, @"c:\temp\marks3.xml", "/AttendanceMarks/Mark"));
            // The fourth file holds no marks for the sample data, but it must still exist and
            // parse, because Count loads it.
            Assert.Equal(0, Count(dir, @"c:\temp\marks4.xml", "/AttendanceMarks/Mark"));
        }

        [Fact]
        public void AWrongPasswordPrintsTheLoginError()
        {
            string dir = ProgramRunner.NewWorkingDirectory();
            string output = ProgramRunner.Run(Exe, dir, "data", "SAMPLE", "admin", "wrong");

            Assert.Contains("wrong user name or password", output);
            Assert.False(File.Exists(Path.Combine(dir, @"c:\temp\marks1.xml")));
        }
    }
}
