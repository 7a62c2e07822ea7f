using System.Collections;
using SYMETRO.Entities.PersonManagement;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A pupil's assessments of proficiency in English; changed when one of them or the list changes.
	/// </summary>
	public class StudentProficiencyInEnglishColl : ListAttribute
	{
		public StudentProficiencyInEnglishColl() : base(InformationDomainEnum.NotSet)
		{
		}

		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		public void Add(StudentProficiencyInEnglish proficiency)
		{
			Value.Add(proficiency);
		}

		protected override bool isChanged()
		{
			return base.isChanged() || AbstractAttribute.Changed(Value);
		}

		public override void ClearChangeFlag()
		{
			base.ClearChangeFlag();
			AbstractAttribute.ClearChangeFlags(Value);
		}
	}
}
