using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace SYMETRO.Tests.Programs
{
    /// <summary>Runs a built program under Mono in a fresh temporary working directory, as a user does.</summary>
    static class ProgramRunner
    {
        public static string RepositoryRoot
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "SYMETRO.sln")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        /// <summary>The bin folder of a project built in this test run's configuration.</summary>
        public static string OutputOf(string projectFolder)
        {
            string configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            return Path.Combine(RepositoryRoot, projectFolder, "bin", configuration, "net48");
        }

        /// <summary>A new working directory holding a copy of the sample database in data/.</summary>
        public static string NewWorkingDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "symetro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "data"));
            File.Copy(Path.Combine(RepositoryRoot, "stubs", "data", "SAMPLE.xml"), Path.Combine(dir, "data", "SAMPLE.xml"));
            return dir;
        }

        /// <summary>Copies what the build placed in a program's folder: its assemblies and report definitions.</summary>
        public static void CopyBuildOutput(string from, string to)
        {
            foreach (string pattern in new[] { "*.exe", "*.dll", "*.definition.xml" })
                foreach (string file in Directory.GetFiles(from, pattern))
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }

        public static XmlDocument Load(string dir, string file)
        {
            XmlDocument doc = new XmlDocument();
            using (Stream stream = File.OpenRead(Path.Combine(dir, file)))
                doc.Load(stream);
            return doc;
        }

        /// <summary>Runs the program with an empty standard input and returns what it printed.</summary>
        public static string Run(string exe, string workingDirectory, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            start.WorkingDirectory = workingDirectory;
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
