/*
 * Declares a student's basic details: names, date of birth, age, birth certificate flag, gender,
 * pronoun, title, photo, notes and a bulk-deletion flag. Almost every member is a get-only
 * attribute wrapper. Age is a plain string.
 */
namespace SYMETRO.Entities
{
    /// <summary>
    /// Basic details of a student
    /// </summary>
    public interface IStudBasic
    {
        StringAttribute ForenameAttribute { get; }
        StringAttribute ChosenNameAttribute { get; }
        StringAttribute LegalSurnameAttribute { get; }
        StringAttribute SurnameAttribute { get; }
        StringAttribute MiddleNameAttribute { get; }
        DateAttribute DateOfBirthAttribute { get; }
        string Age { get; }
        BoolAttribute BirthCertSeenAttribute { get; }
        EntityAttribute GenderAttribute { get; }
        EntityAttribute PronounAttribute { get; }
        ObjectAttribute PhotoAttribute { get; }
        IntegerAttribute PhotoIDAttribute { get; }
        EntityAttribute TitleAttribute { get; }
        IntegerAttribute PersonIDAttribute { get; }
        StringAttribute NoteAttribute { get; }
        /// <summary>
        /// This is the only member with a setter, so the attribute object itself can be replaced,
        /// unlike every other attribute in this contract.
        /// </summary>
        BoolAttribute PublishQuickNoteAttribute { get; set; }
        BoolAttribute DisplayPublishQuickNoteAttribute { get; }
        BoolAttribute ProtectFromBulkDeletionAttribute { get; }
    }
}
