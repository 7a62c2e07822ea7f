/*
 * Declares a student's cultural details: ethnicity, religion, languages, Welsh and Irish medium
 * data, asylum status, country of birth, newcomer and English proficiency records, and
 * nationalities. Besides get-only attribute wrappers, it exposes a group of Current members, an
 * on-roll range set and an EffectiveDate. Nationality records are changed only through dedicated
 * methods that create, add, update, remove and validate them.
 */
using System;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Cultural details of a student
    /// </summary>
    public interface IStudCultural
    {
        int PersonID { get; }
        EntityAttribute EthnicityAttribute { get; }
        EntityAttribute EthnicDatasourceAttribute { get; }
        EntityAttribute ReligionAttribute { get; }
        EntityAttribute HomeLanguageAttribute { get; }
        EntityAttribute DFESEalAttribute { get; }
        EntityAttribute DFESMotherTongueAttribute { get; }
        EntityAttribute LanguageSourceAttribute { get; }
        EntityAttribute AsylumStatusAttribute { get; }
        StringAttribute CountryOfBirthNameAttribute { get; }
        EntityAttribute NationalIdentityAttribute { get; }
        EntityAttribute SpeakWelshAttribute { get; }
        EntityAttribute WalesHomeWelshAttribute { get; }
        EntityAttribute WalesParentsWelshAttribute { get; }
        EntityAttribute WalesSiblingsWelshAttribute { get; }
        EntityAttribute WalesWelshDataSourceAttibute { get; }
        EntityAttribute WalesTaughtWelshAttribute { get; }
        BoolAttribute WalesWelshMediumAttribute { get; }
        BoolAttribute PrevEducatedNEWBESAttribute { get; }
        DateAttribute DateOfEntryNEWBESAttribute { get; }
        /// <summary>
        /// StudentNationalitys is get-only, so callers change nationalities through the methods
        /// below rather than by replacing this collection.
        /// </summary>
        StudentNationalitys StudentNationalitys { get; }
        /// <summary>
        /// TravellerDetails is the only property here with a setter. It takes a collection of dated
        /// traveller records.
        /// </summary>
        ITravelDetails TravellerDetails { get; set; }
        DateTime EffectiveDate { get; }
        BoolAttribute TimeTaughtThroughIrishMediumAttribute { get; }
        InformationDomainEnum CulturalDetailsDomain { get; }
        /// <summary>
        /// These seven Current members return AbstractGroup values and are separate from the
        /// EntityAttribute members above.
        /// </summary>
        AbstractGroup CurrentEthnicity { get; }
        AbstractGroup CurrentEthnicDataSrc { get; }
        AbstractGroup CurrentLanguage { get; }
        AbstractGroup CurrentReligion { get; }
        AbstractGroup CurrentMotherTongue { get; }
        AbstractGroup CurrentLanguageSource { get; }
        AbstractGroup CurrentEngAsAdditionalLanguage { get; }
        void InitialiseCulturalDetails();
        /// <summary>
        /// The on-roll ranges come from the GroupManagement namespace, so the fully qualified name
        /// is needed here.
        /// </summary>
        SYMETRO.Entities.GroupManagement.StudentOnRollRanges OnRollRanges { get; }
        /// <summary>
        /// AddNationality, CreateNewNationality, UpdateStudentNationality and
        /// RemoveStudentNationality all work through INationality. The update method takes both the
        /// existing record and its replacement.
        /// </summary>
        void AddNationality(INationality nationality);
        INationality CreateNewNationality();
        void UpdateStudentNationality(INationality existingNationality, INationality newNationality);
        void RemoveStudentNationality(INationality nationality);
        ListAttribute NationalityListAttribute { get; }
        StudentNewcomers NewcomerDetailsCollection { get; }
        StudentProficiencyInEnglishColl ProficiencyInEnglishDetailsCollection { get; }
        /// <summary>
        /// NationalityValid and NationalityValidationErrors cover the nationality records as a set,
        /// in parallel with Valid and ValidationErrors on a single INationality.
        /// </summary>
        bool NationalityValid();
        ValidationErrors NationalityValidationErrors { get; }
    }
}
