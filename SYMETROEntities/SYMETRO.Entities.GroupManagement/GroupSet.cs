using System;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// The groups of one type that are in use together over a span of dates.
	/// </summary>
	public class GroupSet : IComparable
	{
		private readonly IntegerAttribute id = new IntegerAttribute(InformationDomainEnum.Default);
		private readonly IntegerAttribute baseGroupTypeID = new IntegerAttribute(InformationDomainEnum.Default);
		private readonly DateTimeAttribute startDate = new DateTimeAttribute(InformationDomainEnum.Default);
		private readonly DateTimeAttribute endDate = new DateTimeAttribute(InformationDomainEnum.Default);
		private readonly BaseGroups groupIDCollection = new BaseGroups();

		public GroupSet()
		{
		}

		/// <summary>A row of base_group_set_id, base_group_type_id, start_date and end_date.</summary>
		public GroupSet(DataRow row)
		{
			SqlBinding.BindAttribute(row, "base_group_set_id", id);
			SqlBinding.BindAttribute(row, "base_group_type_id", baseGroupTypeID);
			SqlBinding.BindAttribute(row, "start_date", startDate);
			SqlBinding.BindAttribute(row, "end_date", endDate);
		}

		public int ID
		{
			get { return id.Value; }
		}

		public IntegerAttribute BaseGroupTypeID
		{
			get { return baseGroupTypeID; }
		}

		public DateTimeAttribute StartDate
		{
			get { return startDate; }
		}

		public DateTimeAttribute EndDate
		{
			get { return endDate; }
		}

		public DateTime StartDateValue
		{
			get { return startDate.Value; }
		}

		public DateTime EndDateValue
		{
			get { return endDate.Value; }
		}

		/// <summary>The groups in the set.</summary>
		public BaseGroups GroupIDCollection
		{
			get { return groupIDCollection; }
		}

		/// <summary>Sets sort by group type, then by start date.</summary>
		public int CompareTo(object obj)
		{
			GroupSet other = (GroupSet)obj;
			int byType = BaseGroupTypeID.Value.CompareTo(other.BaseGroupTypeID.Value);
			return byType != 0 ? byType : StartDateValue.CompareTo(other.StartDateValue);
		}
	}
}
