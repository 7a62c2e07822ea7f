using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A school: the pupil's school in a history row, a destination, or the school running the
	/// program (Cache.CurrentSchool).
	/// </summary>
	public class School
	{
		private readonly IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.NotSet);
		private readonly StringAttribute name = new StringAttribute(InformationDomainEnum.NotSet);
		private readonly StringAttribute status = new StringAttribute(InformationDomainEnum.NotSet);
		private readonly StringAttribute leaNumber = new StringAttribute(InformationDomainEnum.NotSet);
		private readonly StringAttribute region = new StringAttribute(InformationDomainEnum.NotSet);

		public School()
		{
		}

		public School(DataRow row)
		{
			Populate(row);
		}

		/// <summary>Reads the columns school_id, school_name, school_status, lea_number and region.</summary>
		public void Populate(DataRow row)
		{
			SqlBinding.BindAttribute(row, "school_id", id);
			SqlBinding.BindAttribute(row, "school_name", name);
			SqlBinding.BindAttribute(row, "school_status", status);
			SqlBinding.BindAttribute(row, "lea_number", leaNumber);
			SqlBinding.BindAttribute(row, "region", region);
		}

		/// <summary>Takes the values of another school.</summary>
		public void Assign(School school)
		{
			id.CloneValue(school.id, false);
			name.CloneValue(school.name, false);
			status.CloneValue(school.status, false);
			leaNumber.CloneValue(school.leaNumber, false);
			region.CloneValue(school.region, false);
		}

		public IntegerAttribute IDAttribute
		{
			get { return id; }
		}

		public StringAttribute NameAttribute
		{
			get { return name; }
		}

		public int ID
		{
			get { return id.Value; }
			set { id.Value = value; }
		}

		/// <summary>The school's ID, as the current school names it.</summary>
		public int SchoolId
		{
			get { return id.Value; }
		}

		public string Name
		{
			get { return name.Value; }
			set { name.Value = value; }
		}

		/// <summary>The school's status code.</summary>
		public string Status
		{
			get { return status.Value; }
		}

		/// <summary>The local authority's number for the school.</summary>
		public string LEANumber
		{
			get { return leaNumber.Value; }
		}

		public string Region
		{
			get { return region.Value; }
		}
	}
}
