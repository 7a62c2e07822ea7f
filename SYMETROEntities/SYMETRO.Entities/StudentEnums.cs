using System;

/// <summary>
/// Column alignment used by pupil data import
/// </summary>
public enum PupilDataImportColumnAlignment
{
    LEFT = 0,
    CENTER = 1,
    RIGHT = 2
}

namespace SYMETRO.Entities
{
    /// <summary>
    /// Addressee format
    /// </summary>
    public enum AddresseeFormatEnum
    {
        Default = 0,
        IncludeSecondParentsInitial = 1
    }

    /// <summary>
    /// Status of a CTF attendance history record
    /// </summary>
    public enum CTFAttendanceHistoryStatus
    {
        /// <summary>
        /// Unchanged is -1 here, unlike NationalityStatus and others, where it is 3 or 4. Values of
        /// one status enum must not be read as another.
        /// </summary>
        Unchanged = -1,
        Updated = 0,
        New = 1,
        Deleted = 2
    }

    /// <summary>
    /// Category type
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// MAINPRIMARY is a separate value, not a combination of flags.
        /// </summary>
        MAIN = 0,
        PRIMARY = 1,
        MAINPRIMARY = 2,
        NONE = 3
    }

    /// <summary>
    /// Context of a contact relation
    /// </summary>
    public enum ContactRelationContextEnum
    {
        Student = 1,
        Application = 2
    }

    /// <summary>
    /// Level of detail loaded for an entity
    /// </summary>
    public enum EntityLoadLevelEnum
    {
        Basic = 0,
        Further = 1
    }

    /// <summary>
    /// Status of a homework student link
    /// </summary>
    public enum HomeworkStudentLinkEnum
    {
        Unchanged = 0,
        New = 1,
        Updated = 2,
        Deleted = 3
    }

    /// <summary>
    /// Telephone location
    /// </summary>
    public enum Location
    {
        HOME = 0,
        MOBILE = 1,
        WORK = 2
    }

    /// <summary>
    /// Status of a medical condition record
    /// </summary>
    public enum MedicalConditionStatus
    {
        Unchanged = -1,
        Updated = 0,
        New = 1,
        Deleted = 2
    }

    /// <summary>
    /// Status of a medical event record
    /// </summary>
    public enum MedicalEventStatus
    {
        Unchanged = -1,
        Updated = 0,
        New = 1,
        Deleted = 2
    }

    /// <summary>
    /// Status of a nationality record
    /// </summary>
    public enum NationalityStatus
    {
        /// <summary>
        /// Existing and Unchanged are two different values in this enum.
        /// </summary>
        Existing = 0,
        New = 1,
        Deleted = 2,
        Unchanged = 3
    }

    /// <summary>
    /// Status of a previous name record
    /// </summary>
    public enum PreviousNameStatus
    {
        Unchanged = -1,
        Updated = 0,
        New = 1,
        Deleted = 2
    }

    /// <summary>
    /// Type of pupil data import
    /// </summary>
    public enum PupilDataImportType
    {
        Default = 0,
        UCAS = 1,
        PhoneEmail = 2
    }

    /// <summary>
    /// Status of a school history record
    /// </summary>
    public enum SchoolHistoryStatus
    {
        Existing = 0,
        New = 1,
        Deleted = 2,
        /// <summary>
        /// Unchanged is 4 here, not 3, and the value 3 is unused.
        /// </summary>
        Unchanged = 4
    }

    /// <summary>
    /// Status of a student address
    /// </summary>
    public enum StudentAddressStatus
    {
        Existing = 0,
        New = 1,
        Deleted = 2,
        Unchanged = 3
    }

    /// <summary>
    /// Status of a student contact
    /// </summary>
    public enum StudentContactStatus
    {
        Unchanged = -1,
        Updated = 0,
        New = 1,
        Deleted = 2
    }

    /// <summary>
    /// Status of a student exclusion
    /// </summary>
    public enum StudentExclusionStatus
    {
        Existing = 0,
        New = 1,
        Deleted = 2,
        Unchanged = 3
    }

    /// <summary>
    /// Filter used when selecting students
    /// </summary>
    public enum StudentFilter
    {
        Any = 0,
        Current = 1,
        CurrentFemale = 2,
        CurrentMale = 3,
        CurrentMailingPoints = 4,
        EverOnRoll = 5,
        Leavers = 6,
        NewIntake = 7,
        OnRoll = 8,
        Guest = 9,
        SENRegisters = 10,
        /// <summary>
        /// These filters are numbered in sequence. If the numbers are stored or passed outside this
        /// code, renumbering changes their meaning.
        /// </summary>
        SENRegisters1to3 = 11,
        SENRegisters4to5 = 12,
        None = 13
    }

    /// <summary>
    /// Type of membership kept in student history
    /// </summary>
    public enum StudentHistoryMembershipTypeEnum
    {
        /// <summary>
        /// The numeric values are kept fixed and used as identifiers. Do not reorder them.
        /// </summary>
        RegGrp = 0,
        YearGp = 1,
        Boarders = 2,
        House = 3,
        AttendanceModes = 4,
        NCYear = 5,
        Ethnic = 6,
        EthnicDS = 7,
        Religion = 8,
        HomeLanguage = 9,
        MotherTongue = 10,
        LanguageSource = 11,
        EngAsAddLang = 12,
        EducatedInAnotherSite = 13
    }

    /// <summary>
    /// Status of a student relationship
    /// </summary>
    public enum StudentRelationshipStatus
    {
        Unchanged = -1,
        Updated = 0,
        New = 1,
        Deleted = 2
    }

    /// <summary>
    /// Type of a student relationship
    /// </summary>
    public enum StudentRelationshipType
    {
        /// <summary>
        /// Base is -1 and Ext is 0.
        /// </summary>
        Base = -1,
        Ext = 0
    }

    /// <summary>
    /// State of a student being edited
    /// </summary>
    public enum StudentState
    {
        ExistingStudent = 0,
        New = 1,
        ExistingPerson = 2
    }

    /// <summary>
    /// Type of unique pupil number
    /// </summary>
    public enum UPNEnum
    {
        None = 0,
        UPN = 1,
        TemporaryUPN = 2
    }
}
