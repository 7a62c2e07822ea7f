using System;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// One spell of a pupil on roll: the date of admission and, unless still on roll, of leaving.
	/// </summary>
	public class StudentOnRollRange
	{
		private readonly DateAttribute startDate = new DateAttribute(InformationDomainEnum.StudentSchoolHistory);
		private readonly DateAttribute endDate = new DateAttribute(InformationDomainEnum.StudentSchoolHistory);

		public StudentOnRollRange(DateTime startDate, DateTime endDate)
		{
			this.startDate.Value = startDate;
			this.endDate.Value = endDate;
		}

		/// <summary>A school history row: doa and dol, a null dol leaving the range open.</summary>
		public StudentOnRollRange(DataRow row)
		{
			SqlBinding.BindAttribute(row, "doa", startDate);
			SqlBinding.BindAttribute(row, "dol", endDate);
		}

		public DateAttribute StartDateAttribute
		{
			get { return startDate; }
		}

		public DateAttribute EndDateAttribute
		{
			get { return endDate; }
		}

		public DateTime StartDate
		{
			get { return startDate.Value; }
		}

		public DateTime EndDate
		{
			get { return endDate.Value; }
		}

		/// <summary>The start, the database's earliest date when unset.</summary>
		internal DateTime From
		{
			get { return startDate.IsNull ? Cache.DBMinDate : startDate.Value; }
		}

		/// <summary>The end, the database's latest date when open.</summary>
		internal DateTime To
		{
			get { return endDate.IsNull ? Cache.DBMaxDate : endDate.Value; }
		}

		internal StudentOnRollRange Copy()
		{
			StudentOnRollRange copy = new StudentOnRollRange(StartDate, EndDate);
			copy.startDate.CloneValue(startDate, true);
			copy.endDate.CloneValue(endDate, true);
			return copy;
		}
	}
}
