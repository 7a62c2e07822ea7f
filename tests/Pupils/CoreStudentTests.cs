/*
 * Exercises the pupil entity, Student, through xUnit facts that load it from hand-built result
 * sets and check its derived values, validation messages, UPN and ULN rules, dated group history
 * and change tracking. Each fact that builds a pupil calls Load before Loaded or a Student
 * constructor. The result sets come from Tables.Make and Tables.Set, which type each column by its
 * first value that is not DBNull. The lookup and group caches are static and shared, and Tables.cs
 * turns off parallel test runs so that facts do not overwrite each other's data.
 */
using System;
using System.Data;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.CoreData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The pupil record: loading, validation, UPNs, dated groups and change tracking.</summary>
    public class CoreStudentTests
    {
        [Fact]
        public void PupilIsLoadedFromItsResultSet()
        {
            Load();
            // Make types every column here from the single row, so relation_id, priority and
            // person_id become int columns and the names become strings.
            Student pupil = Loaded(1, Tables.Make("relation_id, student_id, relation_type_id, priority, person_id, surname, forename",
                Tables.Row(5, Pupil7, 11, 1, 40, "Lee", "Jo")));

            Assert.Equal("Lee", pupil.Surname);
            Assert.Equal("F000000000123", pupil.UPN);
            Assert.Equal(UPNEnum.UPN, pupil.CurrentUPN);
            Assert.Equal("7A", pupil.RegGroup.Code);
            Assert.Equal("Y7", pupil.YearGroup.Code);
            Assert.Equal("Current", pupil.DFESEnrolmentStatus.Description);
            Assert.Equal("Mother", pupil.StudentContacts.Item(0).RelationType.Description);
            Assert.Equal("Dear Mrs Lee", pupil.Salutation);
            // A pupil that has just been loaded reports no changes, even though its contacts,
            // groups and status were all filled.
            Assert.False(pupil.Changed());

            // A single table is a new pupil: only the basic row is read.
            Student added = new Student();
            // Set wraps the one table in a DataSet, and Populate receives its Tables collection.
            added.Populate(Set(Basic(DateTime.Today)).Tables);
            Assert.Empty(added.StudentContacts.Value);
            Assert.False(added.Changed());
        }

        [Fact]
        public void LoadedPartsBelongToThePupil()
        {
            Load();
            // No row has a real end_date, so Make types that column as object, and the DBNull
            // leaves the membership open-ended.
            DataTable membership = Tables.Make("base_group_id, base_group_type_id, start_date, end_date", Tables.Row(9, 2, D(2020, 1, 6), DBNull.Value));
            Student pupil = Loaded(2, Tables.Make("sibling_id, sibling_type_id, person_id_1, person_id, surname, forename", Tables.Row(3, 41, Pupil7, 8, "Lee", "Tom")),
                22, membership, 45, Tables.Make("record_id, start_date, end_date, disability_id", Tables.Row(4, D(2020, 2, 3), DBNull.Value, 5)));

            // The free-meal and disability rows have no column naming a person, yet both come back
            // carrying Pupil7, the pupil's own id.
            Assert.Equal(Pupil7, pupil.AdditionalInformation.FreeMealDetails[0].Member.ID);
            Assert.Equal(Pupil7, pupil.AdditionalInformation.StudentDisabilities[0].PersonId);
            Assert.Equal("Tom", ((Sibling)pupil.Siblings.Item(0)).SiblingPerson.Forename);
        }

        [Fact]
        public void PupilIsValidatedBeforeSaving()
        {
            Load();
            Student pupil = Loaded();
            Assert.True(pupil.Valid());

            pupil.Forename = " Ann";
            pupil.DateOfAdmissionAttribute.IsNull = true;
            Assert.False(pupil.Valid());
            // Both failures are reported in order, one per line; removing carriage returns makes
            // the check hold whichever newline the error list uses.
            Assert.StartsWith("Forename cannot start with a space\n is required", pupil.ValidationErrors.ToString().Replace("\r", ""));

            // UndoChanges restores the loaded values, so the next failure comes only from the
            // leaving date.
            pupil.UndoChanges();
            pupil.DateOfLeaving = D(2019, 8, 1);
            Assert.False(pupil.Valid());
            Assert.Equal("Date of Leaving should be after Date of Admission", pupil.DateOfLeavingAttribute.ValidationFailureDescription);

            // A current pupil may not become a guest; a guest stays a guest.
            pupil = Loaded();
            pupil.DFESEnrolmentStatus = (DFESEnrolmentStatus)LookupCache.DFESEnrolmentStatuses.ItemByID(Guest);
            Assert.False(pupil.Valid());
            Assert.Equal("Current student cannot be changed to Future or Guest", pupil.ValidationErrors.Item(0).Message);
        }

        [Fact]
        public void AdmissionBeforeBirthIsReportedOnTheAdmissionDate()
        {
            Load();
            Student pupil = Loaded();
            pupil.DateOfAdmission = D(2011, 9, 1);
            Assert.False(pupil.Valid());
            Assert.Equal("Date of Admission must be after Date of Birth", pupil.DateOfAdmissionAttribute.ValidationFailureDescription);
        }

        [Fact]
        public void UPNsAndULNsAreChecked()
        {
            // The check value 5 maps to the letter "F", which matches the first character of this
            // UPN.
            Assert.Equal(5, Student.CalculateUPNCheckChar("F000000000123"));
            Assert.Equal("F", Student.GetAlphaForUPNNumber(5));
            Assert.True(Student.IsValidUPN(" F000000000123 "));
            Assert.True(Student.IsValidUPN("N00000000012A"));
            Assert.False(Student.IsValidUPN("G000000000123"));
            Assert.False(Student.IsValidUPN("I000000000123"));

            Load();
            Student pupil = Loaded();
            pupil.UPN = "G000000000123";
            Assert.False(pupil.ValidateUPN());
            // An empty UPN counts as valid.
            pupil.UPN = "";
            Assert.True(pupil.ValidateUPN());

            pupil.ULN = "1234567890";
            Assert.True(pupil.ULNAttribute.Valid());
            // A nine-digit value, a value ending in a letter and one with a letter inside all
            // fail, while ten digits pass.
            foreach (string uln in new[] { "123456789", "123456789i", "12345678s0" })
            {
                pupil.ULN = uln;
                Assert.False(pupil.ULNAttribute.Valid());
                Assert.Equal("Invalid ULN", pupil.ULNAttribute.ValidationFailureDescription);
            }
        }

        [Fact]
        public void GroupsAreKeptAsDatedHistory()
        {
            Load();
            DataTable basic = Basic(D(2019, 9, 1));
            // The basic row is widened to 60 columns so that index 59 exists; it holds "(7)", and
            // the leaver year is expected to be "7".
            basic.Columns.Add("DateOfLeaving", typeof(DateTime));
            while (basic.Columns.Count < 60)
                basic.Columns.Add("c" + basic.Columns.Count);
            basic.Rows[0]["DateOfLeaving"] = D(2020, 7, 20);
            basic.Rows[0][59] = "(7)";
            Student pupil = Loaded(0, basic, 6, Tables.Make("school_history_id, doa, dol, current, destination_institution_id", Tables.Row(1, D(2019, 9, 1), D(2020, 7, 20), "T", DBNull.Value)),
                19, Tables.Make("group_type_code, base_group_id, base_group_type_id, start_date, end_date",
                    Tables.Row("RegGrp", RegGroup7A, 1, D(2019, 9, 1), D(2020, 8, 31)), Tables.Row("RegGrp", RegGroup7B, 1, D(2020, 9, 1), DBNull.Value)));
            // With a leaving date of 2020-07-20 the pupil is a leaver, and the open 7B record is
            // current until SetValuesForLeaver picks 7A, whose dates cover the leaving date.
            Assert.True(pupil.IsLeaver);
            Assert.False(pupil.IsFuture);
            Assert.Equal("7", pupil.NationalCurriculumYearForLeaver);
            Assert.Equal("7B", pupil.RegGroup.Code);
            pupil.SetValuesForLeaver(DateTime.Today);
            Assert.Equal("7A", pupil.RegGroup.Code);

            // An effective date earlier than admission is raised to the admission date,
            // 2019-09-01.
            pupil.EffectiveDate = D(2018, 1, 1);
            Assert.Equal(D(2019, 9, 1), pupil.EffectiveDate);
            pupil.RegGroup = (RegistrationGroup)GroupCache.RegistrationGroups.ItemByID(RegGroup7B);
            pupil.SetRegGroup(At(D(2020, 1, 6)), At(D(2020, 8, 31)));
            // Starting a group on 2020-01-06 closes the earlier record one minute before, at 23:59
            // on 2020-01-05.
            Assert.Equal(D(2020, 1, 6).AddMinutes(-1), pupil.RegDetails.RegGroups[0].EndDate);
            Assert.Equal("7A", pupil.RegGroup.Code);
            Assert.True(pupil.Changed());

            // Clearing the pupil for readmission drops the group and leaves no pending changes.
            pupil.SetNullValuesForReadmit();
            Assert.Null(pupil.RegGroup);
            Assert.False(pupil.Changed());
        }

        [Fact]
        public void ChangesAreTrackedUndoneAndLocked()
        {
            Load();
            Student pupil = Loaded();
            pupil.Forename = "Anne";
            pupil.MedicalDetails.EmergencyConsent = true;
            Assert.True(pupil.Changed());
            pupil.UndoChanges();
            Assert.Equal("Ann", pupil.Forename);
            // The pupil is only expected to report no changes once the flags have been cleared
            // after the undo.
            pupil.ClearChangeFlags();
            Assert.False(pupil.Changed());

            // SetReadOnly reaches attributes on nested parts as well, including the medical and
            // cultural details.
            pupil.SetReadOnly();
            Assert.True(pupil.ForenameAttribute.ReadOnly);
            Assert.True(pupil.EmergencyConsentAttribute.ReadOnly);
            Assert.True(pupil.CulturalDetails.EthnicityAttribute.ReadOnly);
        }

        [Fact]
        public void PupilCanBeMadeForAPerson()
        {
            Load();
            // A pupil built from an id or from a Person starts unchanged and keeps that person's
            // id.
            Assert.False(new Student(Pupil7).Changed());
            Assert.Equal(Pupil7, new Student(new Person(Pupil7)).PersonID);
        }
    }
}
