/*
 * Tests how imported pupil data is matched to the pupils already held, how the group tree that
 * limits an import reports its selection, and how search results are laid out as list columns. The
 * import cache and the pupils are filled from tables in memory. GetIndex is then probed with
 * partial import rows to show which fields each import type matches on, and that it returns -1
 * when nothing matches. The group test builds a three-level tree from separate tables linked by
 * parent_group_id. It checks the order of the selected groups and their XML.
 */
using System;
using System.Data;
using System.Linq;
using SYMETRO.Entities;
using Xunit;
using static SYMETRO.Tests.Pupils.AData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>Matching import rows to pupils, the group tree the import is limited to, and the search list.</summary>
    public class AImportTests
    {
        [Fact]
        public void ImportRowsAreMatchedToPupilsAndWrittenOut()
        {
            // The academic year is given as 1 September 2023 to 31 August 2024, and the cache
            // exposes the end as AcademicEndDateAttribute.
            PupilDataImportCache.Populate(Set(Tables.Make("acad_start_date, acad_end_date", Tables.Row(D(2023, 9, 1), D(2024, 8, 31)))));
            Assert.Equal(D(2024, 8, 31), PupilDataImportCache.AcademicEndDateAttribute.Value);
            DataTable pupils = Tables.Make("person_id, surname, forename, gender, dob, admission_no, upn, tagid, status",
                Tables.Row(7, "Ash", "Ann", "F", D(2012, 3, 4), "001234", "A123", 1, "M"),
                Tables.Row(8, "Birch", "Bo", "M", D(2012, 5, 6), "001235", "B456", 2, "M"));
            // DisplayUPN is set before Populate. With it, a PhoneEmail row finds its pupil by UPN.
            PupilDataImportStudents held = new PupilDataImportStudents { DisplayUPN = true };
            held.Populate(pupils.Rows, pupils.Columns, PupilDataImportType.PhoneEmail);

            // The file UPN b456 finds Birch at index 1 even though its case differs from B456. An
            // admission number alone finds nothing.
            Assert.Equal(1, held.GetIndex(new PupilDataImportStudent { UPNFromFile = "b456" }, PupilDataImportType.PhoneEmail));
            Assert.Equal(-1, held.GetIndex(new PupilDataImportStudent { AdmissionNo = "001235" }, PupilDataImportType.PhoneEmail));
            // Surname, forename and gender are given in different cases with Ash's birth date, and
            // the UCAS match still finds index 0. A birth date one day later loses the match.
            PupilDataImportStudent ucas = new PupilDataImportStudent { Surname = "ASH", Forename = "ann", Gender = "f", DOB = D(2012, 3, 4) };
            Assert.Equal(0, held.GetIndex(ucas, PupilDataImportType.UCAS));
            ucas.DOB = D(2012, 3, 5);
            Assert.Equal(-1, held.GetIndex(ucas, PupilDataImportType.UCAS));
            // Only the first ROW is checked. The birth date is written as yyyy-MM-dd, and the
            // unused combined name column is written as an empty attribute.
            Assert.StartsWith("<ROOT><ROW upn=\"A123\" adno=\"001234\" forename=\"Ann\" surname=\"Ash\" forenamesurname=\"\" gender=\"F\" dob=\"2012-03-04\" tagid=\"1\" />",
                held.GetImportXMLContent());
        }

        [Fact]
        public void PupilsAreMatchedOnACombinedNameColumnWhateverItsCase()
        {
            // With DisplaySurnameForename set, the combined name is compared without regard to
            // case, so ANN ASH finds the item added at index 0.
            PupilDataImportStudents held = new PupilDataImportStudents { DisplaySurnameForename = true };
            held.AddItem(new PupilDataImportStudent { SurnameForename = "Ann Ash" });
            Assert.Equal(0, held.GetIndex(new PupilDataImportStudent { SurnameForename = "ANN ASH" }, PupilDataImportType.PhoneEmail));
        }

        [Fact]
        public void TheSelectedGroupsOfTheTreeAreListedAndWrittenOut()
        {
            // All three levels share these columns. selected and exclude are T/F flags, and
            // parent_group_id links a row to the level above.
            const string columns = "group_id, parent_group_id, group_name, code, selected, exclude, group_type_code";
            DataTable groups = Tables.Make(columns, Tables.Row(1, DBNull.Value, "Course", "CRS", "T", "F", "C"), Tables.Row(2, DBNull.Value, "Year", "YR", "F", "F", "Y"));
            // Maths and Art hang off Course (1), and Year 7 hangs off Year (2). Year 7 is selected
            // even though Year is not.
            DataTable subGroups = Tables.Make(columns, Tables.Row(10, 1, "Maths", "MA", "T", "F", "C"), Tables.Row(11, 1, "Art", "AR", "F", "F", "C"), Tables.Row(20, 2, "Year 7", "7", "T", "T", "Y"));
            // The class 100 hangs off Maths (10).
            DataTable classes = Tables.Make(columns, Tables.Row(100, 10, "7A/Ma1", "7AMA1", "T", "F", "CL"));
            PupilDataImportGroups tree = new PupilDataImportGroups();
            tree.Populate(groups.Rows, subGroups, classes);

            Assert.True(tree.Valid());
            // Selected groups come out depth first: Course, then Maths and its class, then Year 7.
            // The unselected Year and Art are skipped.
            Assert.Equal(new[] { "Course", "Maths", "7A/Ma1", "Year 7" }, tree.GetSelectedGroups().Value.Cast<PupilDataImportGroup>().Select(g => g.GroupName));
            // Only group 1 appears in this XML, with its code and type code.
            Assert.Equal("<ROOT><ROW group_id=\"1\" exclude=\"F\" type_code=\"C\" group_code=\"CRS\" /></ROOT>", tree.GetSelectedGroupsXMLContent());
            DatabaseXMLParameter xml = new DatabaseXMLParameter();
            ((PupilDataImportGroup)tree.Value[0]).BuildSelectedFilterGroupXML(xml, "FLT");
            // The filter XML built from Course reaches down to class 100. It is written with
            // parent 10 and the type code FLT that was passed in.
            Assert.Equal("<ROOT><ROW group_id=\"100\" exclude=\"F\" parent_group_id=\"10\" type_code=\"FLT\" group_code=\"7AMA1\" /></ROOT>",
                xml.XMLContent(PupilDataImportGroup.GetSaveXMLColumnNames()));
        }

        [Fact]
        public void FoundPupilsAreListedInSizedColumns()
        {
            PupilDataImportSearches found = new PupilDataImportSearches();
            DataTable pupils = Tables.Make("person_id, surname, forename, gender, reg_group, dob", Tables.Row(7, "Ash", "Ann", "F", "7B", D(2012, 3, 4)));
            found.Populate(pupils.Rows, pupils.Columns);
            PupilDataImportListViewColumns columns = found.GetListViewColumns();

            // The five columns come back with these fixed widths for this result set.
            Assert.Equal(new[] { 99, 99, 47, 76, 64 }, columns.Cast<PupilDataImportListViewColumn>().Select(c => c.Width));
            // The first column gives the surname and the last gives the registration group, so
            // together they read "Ash 7B".
            Assert.Equal("Ash 7B", found[0].GetValueForColumn((PupilDataImportListViewColumn)columns.Cast<object>().First()) + " "
                + found[0].GetValueForColumn(columns.Cast<PupilDataImportListViewColumn>().Last()));
            // A search holding only PersonID 7 is found, so Contains matches on the person id.
            Assert.True(found.Contains(new PupilDataImportSearch { PersonID = 7 }));
        }
    }
}
