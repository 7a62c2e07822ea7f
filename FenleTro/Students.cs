/*
 * Turns an XML report whose root is SuperStarReport into a list of per-pupil Record objects and
 * keeps that list for callers. Load passes the XmlDocument's markup to an XmlSerializer built for
 * SuperStarReport, and GetStudents then returns the resulting list. Before any Load, that list is
 * empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace FenleTro
{
    /// <summary>
    /// Each property is filled from the child element of the same name, and every value stays a
    /// string. An element missing from a record leaves its property null.
    /// </summary>
    [XmlRoot(ElementName = "Record")]
    public class Record
    {

        [XmlElement(ElementName = "ExternalId")]
        public string ExternalId { get; set; }

        [XmlElement(ElementName = "UPN")]
        public string UPN { get; set; }



        [XmlElement(ElementName = "Forename")]
        public string Forename { get; set; }

        [XmlElement(ElementName = "Surname")]
        public string Surname { get; set; }

        [XmlElement(ElementName = "Gender")]
        public string Gender { get; set; }


        [XmlElement(ElementName = "Year")]
        public string Year { get; set; }

        [XmlElement(ElementName = "PupilPremiumIndicator")]
        public string PupilPremiumIndicator { get; set; }
        [XmlElement(ElementName = "FSMEver1")]
        public string FSMEver1 { get; set; }

        [XmlElement(ElementName = "FSMEver6")]
        public string FSMEver6 { get; set; }

        [XmlElement(ElementName = "EAL")]
        public string EAL { get; set; }

        [XmlElement(ElementName = "EthnicCode")]
        public string EthnicCode { get; set; }

        [XmlElement(ElementName = "InLEACare")]
        public string InLEACare { get; set; }



        [XmlElement(ElementName = "EverInCare")]
        public string EverInCare { get; set; }

        [XmlElement(ElementName = "SENStatusCode")]
        public string SENStatusCode { get; set; }


    }


    [XmlRoot(ElementName = "SuperStarReport")]
    public class SuperStarReport
    {

        /// <summary>
        /// Every Record element directly under the root is gathered, in document order, into this
        /// one list.
        /// </summary>
        [XmlElement(ElementName = "Record")]
        public List<Record> Record { get; set; }

    }


    public class Students
    {


        private List<Record> students = new List<Record>();



        /// <summary>
        /// Returns the field itself, not a copy. A list obtained before a later Load therefore
        /// keeps the older records.
        /// </summary>
        public List<Record> GetStudents()
        {
            return students;
        }

        public void Load(System.Xml.XmlDocument d) 
        {

           
           

            XmlSerializer ser = new XmlSerializer(typeof(SuperStarReport));


            // InnerXml turns the whole document back into text for the serializer. A root element
            // other than SuperStarReport makes Deserialize throw.
            using (StringReader reader = new StringReader(d.InnerXml))
            {
                var report = (SuperStarReport)ser.Deserialize(reader);

                students = report.Record;
               
            }
        }

    }
}
