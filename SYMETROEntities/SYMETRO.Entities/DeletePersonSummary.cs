/*
 * Extends PersonSummary with a date of birth, limited from the database minimum date to today, and
 * an admission number of at most six characters. The row-based constructor lets the base bind its
 * fields, then binds the DOB and latest_adno columns.
 */
using System;
using System.Data;

using SYMETRO.Entities;
namespace SYMETRO.Entities
{
    public class DeletePersonSummary : PersonSummary
    {
        /// <summary>
        /// The upper bound, today, is taken when each instance is created, not re-evaluated later.
        /// </summary>
        protected DateAttribute m_dateOfBirth = new DateAttribute( Cache.DBMinDate, System.DateTime.Today, InformationDomainEnum.Default );
        protected StringAttribute m_admissionNumber = new StringAttribute( 0, 6, InformationDomainEnum.AdmissionsAndAttend );

        public DeletePersonSummary()
        {

        }

        public DateAttribute DateOfBirthAttribute
        {
            get { return m_dateOfBirth; }
        }

        public DateTime DateOfBirth
        {
            get { return m_dateOfBirth.Value; }
            set { m_dateOfBirth.Value = value; }
        }

        public StringAttribute AdmissionNumberAttribute
        {
            get { return m_admissionNumber; }
        }

        public string AdmissionNumber
        {
            get { return m_admissionNumber.Value; }
            set { m_admissionNumber.Value = value; }
        }

        /// <summary>
        /// The base constructor binds the shared person fields before the two extra columns are
        /// bound here.
        /// </summary>
        public DeletePersonSummary(DataRow datarow)
            : base(datarow)
        {
            populate(datarow);
        }

        private void populate(DataRow dataRow)
        {
            SqlBinding.BindAttribute(dataRow, "DOB", m_dateOfBirth);
            SqlBinding.BindAttribute(dataRow, "latest_adno", m_admissionNumber);
        }
    }
}
