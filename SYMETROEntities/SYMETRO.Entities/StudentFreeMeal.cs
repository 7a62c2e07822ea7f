using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for StudentFreeMeal.
	/// </summary>
	public class StudentFreeMeal : StudentMembership
	{
		public Country Country { get { return (Country)this.CountryAttribute.Value; } }
		public string Notes { get { return this.NotesAttribute.Value; } }

		public readonly EntityAttribute CountryAttribute = new EntityAttribute(InformationDomainEnum.StudentFreeMeals, new AbstractCollectionReference(StudentCache.GetCountryUks));
		public readonly StringAttribute NotesAttribute	    = new StringAttribute(0, 1024, InformationDomainEnum.StudentFreeMeals);

		/// <summary>
		/// Used to create a new entity when adding a Free meal
		/// </summary>
		public StudentFreeMeal(StudentSummary student) : base(InformationDomainEnum.StudentFreeMeals)
		{
			// A new entry starts today with no end date and the default country, under the
			// free-meals base group.
			this.Member.Assign(student);
			this.BaseGroupID = StudentCache.FreeMealsBaseGroupID;
			this.StartDateAttribute.Value = System.DateTime.Today;
			this.EndDateAttribute.IsNull = true;
			this.CountryAttribute.Value = StudentCache.GetDefaultCountry();
		}

		/// <summary>
		/// populates the StudentFreeMeal attributes with data from the data
		/// row
		/// </summary>
		/// <param name="row">
		/// A DataRow instance containing the values to populate the StudentFreeMeal
		/// with
		/// </param>
		public StudentFreeMeal(DataRow row) : base(InformationDomainEnum.StudentFreeMeals, row)
		{
			SqlBinding.BindAttribute(row, "country_id", this.CountryAttribute);
			SqlBinding.BindAttribute(row, "notes", this.NotesAttribute);
			// Flags are cleared after binding so the loaded values do not count as edits.
			ClearChangeFlag();
		}

		/// <summary>
		/// Both dates are copied with their null flags as well as their values, so an open end date
		/// survives the copy. The member and the base group are not copied.
		/// </summary>
		public void CopyFrom(StudentFreeMeal other)
		{
			this.StartDateAttribute.Value = other.StartDateAttribute.Value;
			this.StartDateAttribute.IsNull = other.StartDateAttribute.IsNull;
			this.EndDateAttribute.Value = other.EndDateAttribute.Value;
			this.EndDateAttribute.IsNull = other.EndDateAttribute.IsNull;
			this.CountryAttribute.Value = other.CountryAttribute.Value;
			this.NotesAttribute.Value = other.NotesAttribute.Value;
		}

	}
}
