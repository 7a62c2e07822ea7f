using System.Drawing;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A pupil as lists show it: names, title, gender, role, registration group, year group, house,
	/// admission number and photo.
	/// </summary>
	public interface IStudentSummary
	{
		int PersonID { get; }

		string Surname { get; set; }

		string Forename { get; set; }

		string MiddleName { get; set; }

		string ChosenName { get; set; }

		string LegalSurname { get; set; }

		Title Title { get; set; }

		Gender Gender { get; set; }

		int Role { get; set; }

		string LegalFullName { get; }

		string ChosenFullName { get; }

		string ChosenAbbreviatedName { get; }

		string LegalListName { get; }

		string ChosenListName { get; }

		string RoleText { get; }

		string RegGroup { get; }

		string YearGroup { get; }

		string House { get; }

		string AdmissionNumber { get; }

		Image Photo { get; }
	}

	/// <summary>
	/// A list of pupil summaries.
	/// </summary>
	public interface IStudentSummarys
	{
	}
}
