/*
 * Declares one link between a student and a contact person: flags for correspondence, parental
 * responsibility, reports, legal orders and billing, plus relation type, contact status, priority
 * and its source. Most of these appear twice, once as a settable plain property and once as a
 * get-only attribute wrapper. Changed, ClearChangeFlags and UndoChanges sit beside them for
 * tracking edits.
 */
namespace SYMETRO.Entities
{
    /// <summary>
    /// Relation between a student and a contact
    /// </summary>
    public interface IContactRelation
    {
        int StudentId { get; set; }
        int RelationId { get; set; }
        int ContextId { get; set; }
        bool Correspondence { get; set; }
        bool ParentalResponsibility { get; set; }
        bool PupilReport { get; set; }
        bool LegalOrder { get; set; }
        RelationType RelationType { get; set; }
        ContactStatus ContactStatus { get; set; }
        ContactSummary ContactPerson { get; set; }
        ContactPrioritySource ContactPrioritySource { get; set; }
        int Priority { get; set; }
        /// <summary>
        /// ContextType has no setter and is typed by ContactRelationContextEnum, which defines
        /// Student as 1 and Application as 2.
        /// </summary>
        ContactRelationContextEnum ContextType { get; }
        bool Changed();
        void ClearChangeFlags();
        void UndoChanges();
        /// <summary>
        /// StudentContactStatus numbers Unchanged as -1, then Updated, New and Deleted as 0, 1 and
        /// 2. A cast from zero therefore gives Updated, not Unchanged.
        /// </summary>
        StudentContactStatus Status { get; set; }
        bool BillPayer { get; set; }
        bool CopyBills { get; set; }
        bool EmailBills { get; set; }
        /// <summary>
        /// HasPrimary is read-only here, unlike the other plain flags, though HasPrimaryAttribute
        /// below exposes its wrapper.
        /// </summary>
        bool HasPrimary { get; }
        IntegerAttribute ContextIdAttribute { get; }
        BoolAttribute CorrespondenceAttribute { get; }
        BoolAttribute ParentalResponsibilityAttribute { get; }
        BoolAttribute PupilReportAttribute { get; }
        BoolAttribute LegalOrderAttribute { get; }
        EntityAttribute RelationTypeAttribute { get; }
        EntityAttribute ContactStatusAttribute { get; }
        EntityAttribute ContactPrioritySourceAttribute { get; }
        IntegerAttribute PriorityAttribute { get; }
        BoolAttribute BillPayerAttribute { get; }
        BoolAttribute CopyBillsAttribute { get; }
        BoolAttribute EmailBillsAttribute { get; }
        BoolAttribute HasPrimaryAttribute { get; }
        /// <summary>
        /// Electronic communication is reachable only through this attribute, with no plain
        /// property beside it.
        /// </summary>
        BoolAttribute ElectronicCommunicationAttribute { get; }
        /// <summary>
        /// The source is typed by this interface, so any implementation can be copied into any
        /// other.
        /// </summary>
        void Assign(IContactRelation copyThis);
    }
}
