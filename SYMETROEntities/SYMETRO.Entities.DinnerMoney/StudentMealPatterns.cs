using System.Collections;
using System.Data;

namespace SYMETRO.Entities.DinnerMoney
{
	/// <summary>
	/// The meal a pupil takes on a day of the week.
	/// </summary>
	public class StudentMealPattern
	{
		private readonly IntegerAttribute patternId = new IntegerAttribute(InformationDomainEnum.LearnerDietandNutrition);
		private readonly IntegerAttribute dayOfWeek = new IntegerAttribute(1, 7, InformationDomainEnum.LearnerDietandNutrition);
		private readonly IntegerAttribute mealId = new IntegerAttribute(InformationDomainEnum.LearnerDietandNutrition);

		public StudentMealPattern(DataRow row)
		{
			SqlBinding.BindAttribute(row, "meal_pattern_id", patternId);
			SqlBinding.BindAttribute(row, "day_of_week", dayOfWeek);
			SqlBinding.BindAttribute(row, "meal_id", mealId);
		}
	}

	/// <summary>
	/// A pupil's meals through the week; changed when a pattern or the list changes.
	/// </summary>
	public class StudentMealPatterns : ListAttribute
	{
		public StudentMealPatterns(InformationDomainEnum informationDomain) : base(informationDomain)
		{
		}

		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		/// <summary>Replaces the patterns by those of the table's rows.</summary>
		public void Populate(DataTable table)
		{
			Value = createEmptyList();
			foreach (DataRow row in table.Rows)
				Value.Add(new StudentMealPattern(row));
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
