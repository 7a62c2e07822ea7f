using System;
using System.Xml;
using FenleTro;

namespace FenleTroExample
{
    /// <summary>
    /// Loads a SuperStarReport document that SYMETROReporting saved and prints its pupils:
    /// mono FenleTroExample.exe path/to/SuperStarReport.xml
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            XmlDocument report = new XmlDocument();
            report.Load(args[0]);
            Students students = new Students();
            students.Load(report);
            foreach (Record pupil in students.GetStudents())
            {
                Console.WriteLine(pupil.UPN + " " + pupil.Forename + " " + pupil.Surname + ", year " + pupil.Year + ", pupil premium " + pupil.PupilPremiumIndicator);
            }
        }
    }
}
