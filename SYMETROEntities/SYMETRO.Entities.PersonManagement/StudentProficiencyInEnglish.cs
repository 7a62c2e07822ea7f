/*
 * Reads a pupil's English proficiency and its assessment date from a row. The proficiency
 * attribute references the StudentCache.GetProficiencyInEnglish lookup, and the date attribute is
 * created with the database's earliest and latest dates.
 */
using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities.PersonManagement
{
	/// <summary>
	/// A pupil's proficiency in English as assessed on a date.
	/// </summary>
	public class StudentProficiencyInEnglish
	{
		private readonly EntityAttribute proficiency = new EntityAttribute(InformationDomainEnum.NotSet, new AbstractCollectionReference(StudentCache.GetProficiencyInEnglish));
		private readonly DateAttribute assessmentDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.NotSet);

		public StudentProficiencyInEnglish(DataRow row)
		{
			SqlBinding.BindAttribute(row, "proficiency_id", proficiency);
			SqlBinding.BindAttribute(row, "assessment_date", assessmentDate);
		}
	}
}
