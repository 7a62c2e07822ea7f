/*
 * Checks that pupils allocated to registration groups and houses produce the expected save XML. A
 * membership that starts gives a row with action I, and one that ends gives a row with action T
 * and an end date. Groups fills the group cache with 7B (11), 7C (12) and house Red (21) first,
 * and both cases go through an AllocateStudents collection.
 */
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.AData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>Allocating pupils to registration groups and houses.</summary>
    public class AAllocationTests
    {
        [Fact]
        public void PupilsMovedOrTakenOutOfTheirGroupsGiveInsertAndEndDateRows()
        {
            Groups();
            AllocateStudentsList list = new AllocateStudentsList(InformationDomainEnum.StoredPupilAttribute,
                Tables.Make("ID, Surname, Forename, RegGroup, House, RegStart, HouseStart, DateOfAdmission",
                    Tables.Row(1, "Ash", "Ann", 11, 21, D(2023, 9, 4), D(2023, 9, 4), D(2023, 9, 4)),
                    Tables.Row(2, "Birch", "Bo", 11, 21, D(2023, 9, 4), D(2023, 9, 4), D(2023, 9, 4))));
            AllocateStudents students = new AllocateStudents();
            students.Add(list.Item(0));
            students.Add(list.Item(1));
            Assert.Equal("7B Red", list.Item(0).RegGroup.Code + " " + list.Item(0).House.Description);

            list.Item(0).RegGroup = (RegistrationGroup)GroupCache.RegistrationGroups.ItemByCode("7C");
            list.Item(1).RegGroup = null;
            list.Item(1).House = null;
            Assert.True(students.Changed() && students.Valid());
            // Moving pupil 1 to 7C gives an insert row for group 12 starting on the passed date,
            // 2024-01-08. Pupil 2's old group 11 ends at 23:59 on the day before, 2024-01-07.
            Assert.Equal("<ROOT><ROW PersonId=\"1\" BaseGroupId=\"12\" StartDate=\"2024-01-08T00:00:00\" EndDate=\"\" DoAction=\"I\" />"
                + "<ROW PersonId=\"2\" BaseGroupId=\"11\" StartDate=\"2023-09-04T00:00:00\" EndDate=\"2024-01-07T23:59:00\" DoAction=\"T\" /></ROOT>",
                students.GetSaveRegGroupContent(D(2024, 1, 8)));
            // No date is passed here, and the house end comes out as 2023-09-03 23:59, the day
            // before the house start of 2023-09-04. Only pupil 2, whose house was cleared, gives a
            // row.
            Assert.Equal("<ROOT><ROW PersonId=\"2\" BaseGroupId=\"21\" StartDate=\"2023-09-04T00:00:00\" EndDate=\"2023-09-03T23:59:00\" DoAction=\"T\" /></ROOT>",
                students.GetSaveHouseContent());
        }

        [Fact]
        public void PupilSummariesAreAllocatedAsReadOnlyAllocationRows()
        {
            Groups();
            AllocateStudents students = new AllocateStudents();
            // A plain StudentSummary is added, and the collection holds it as an AllocateStudent,
            // as the cast below requires.
            students.Add(new StudentSummary(Tables.Make("ID, Surname", Tables.Row(3, "Cole")).Rows[0]));
            AllocateStudent student = (AllocateStudent)students[0];
            student.RegGroup = (RegistrationGroup)GroupCache.RegistrationGroups.ItemByCode("7B");

            Assert.True(student.SurnameAttribute.ReadOnly && student.YearGroupAttribute.ReadOnly);
            Assert.Equal("<ROOT><ROW PersonId=\"3\" BaseGroupId=\"11\" StartDate=\"2024-01-08T00:00:00\" EndDate=\"\" DoAction=\"I\" /></ROOT>",
                students.GetSaveRegGroupContent(D(2024, 1, 8)));
        }
    }
}
