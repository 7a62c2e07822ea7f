/*
 * Declares one nationality record for a person, holding passport, visa, CAS and police
 * registration data together with a status. Most fields appear both as a settable plain property
 * and as a get-only attribute wrapper. Valid, ValidationErrors and Assign support checking and
 * copying.
 */
using System;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Nationality and passport details of a person
    /// </summary>
    public interface INationality
    {
        /// <summary>
        /// NationalityStatus numbers Existing as 0, New as 1, Deleted as 2 and Unchanged as 3. This
        /// differs from the status enums that put Unchanged at -1, so the two kinds of value must
        /// not be compared by number.
        /// </summary>
        NationalityStatus Status { get; set; }
        bool Valid();
        ValidationErrors ValidationErrors { get; set; }
        void Assign(INationality copyThis);
        /// <summary>
        /// NationalityID has no setter, while PersonID can be assigned.
        /// </summary>
        int NationalityID { get; }
        int PersonID { get; set; }
        string PassportNumber { get; set; }
        DateTime IssueDate { get; set; }
        DateTime ExpiryDate { get; set; }
        string NameOnPassport { get; set; }
        DateTime VisaExpiryDate { get; set; }
        /// <summary>
        /// Nationality is offered only as a plain settable property, with no attribute wrapper of
        /// its own.
        /// </summary>
        Nationality Nationality { get; set; }
        string CASReference { get; set; }
        DateTime CASAssignmentDate { get; set; }
        DateTime VisaIssueDate { get; set; }
        bool PoliceRegReq { get; set; }
        DateTime PoliceRegDate { get; set; }
        string Notes { get; set; }
        IntegerAttribute NationalityIDAttribute { get; }
        IntegerAttribute PersonIDAttribute { get; }
        StringAttribute PassportNumberAttribute { get; }
        DateAttribute IssueDateAttribute { get; }
        DateAttribute ExpiryDateAttribute { get; }
        StringAttribute NameOnPassportAttribute { get; }
        /// <summary>
        /// The visa number has no plain property, so it is read and written only through this
        /// attribute.
        /// </summary>
        StringAttribute VisaNumberAttribute { get; }
        DateAttribute VisaExpiryDateAttribute { get; }
        StringAttribute CASReferenceAttribute { get; }
        DateAttribute CASAssignmentDateAttribute { get; }
        DateAttribute VisaIssueDateAttribute { get; }
        BoolAttribute PoliceRegReqAttribute { get; }
        DateAttribute PoliceRegDateAttribute { get; }
        StringAttribute NotesAttribute { get; }
    }
}
