/*
 * Declares a student's medical details, from NHS number, blood group, disability flags and dietary
 * needs to conditions, events, linked practices and doctors. Values are mostly attribute wrappers
 * or record collections. StudentSummary and LinkedDoctors are the only settable members.
 */
namespace SYMETRO.Entities
{
    /// <summary>
    /// Medical details of a student
    /// </summary>
    public interface IMedicalDetails
    {
        StringAttribute NHSNumberAttribute { get; }
        EntityAttribute BloodGroupAttribute { get; }
        EntityAttribute StudentDisabilityAttribute { get; }
        BoolAttribute EmergencyConsentAttribute { get; }
        StringAttribute DoctorSurgeryDescriptionAttribute { get; }
        EntityCollectionAttribute DietaryNeedsAttribute { get; }
        /// <summary>
        /// Medical notes come through IDocumentLinkedEntity rather than as a string attribute.
        /// </summary>
        IDocumentLinkedEntity MedicalNotes { get; }
        StudentMedicalConditions MedicalConditions { get; }
        StudentMedicalEvents MedicalEvents { get; }
        StudentSummary StudentSummary { get; set; }
        AgencyLinkedStudents MedicalPractises { get; }
        AgentSummaryCollection LinkedDoctors { get; set; }
        BoolAttribute StudentAssessedDisabledAttribute { get; }
        BoolAttribute PupilPregnantAttribute { get; }
        EntityCollectionAttribute ParamedicalSupportsAttribute { get; }
    }
}
