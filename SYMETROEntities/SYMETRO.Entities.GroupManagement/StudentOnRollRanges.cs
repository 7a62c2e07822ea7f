using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// A pupil's spells on roll, with the earliest admission and latest leaving date over all of
	/// them as last calculated (the database's whole range until then).
	/// </summary>
	public class StudentOnRollRanges : CollectionBase
	{
		private DateTime minDoa = Cache.DBMinDate;
		private DateTime maxDol = Cache.DBMaxDate;

		public StudentOnRollRanges()
		{
		}

		/// <summary>One range per school history row.</summary>
		public StudentOnRollRanges(DataTable schoolHistory)
		{
			foreach (DataRow row in schoolHistory.Rows)
				Add(new StudentOnRollRange(row));
			CalculateMinMaxDOADOL();
		}

		public StudentOnRollRange this[int index]
		{
			get { return (StudentOnRollRange)List[index]; }
		}

		/// <summary>The earliest admission date, as of the last CalculateMinMaxDOADOL.</summary>
		public DateTime MinDOA
		{
			get { return minDoa; }
		}

		/// <summary>The latest leaving date (an open range counting as the database's latest date).</summary>
		public DateTime MaxDOL
		{
			get { return maxDol; }
		}

		public void Add(StudentOnRollRange range)
		{
			List.Add(range);
		}

		/// <summary>Recalculates MinDOA and MaxDOL from the ranges; with none, the database's whole range.</summary>
		public void CalculateMinMaxDOADOL()
		{
			minDoa = Count == 0 ? Cache.DBMinDate : Cache.DBMaxDate;
			maxDol = Count == 0 ? Cache.DBMaxDate : Cache.DBMinDate;
			foreach (StudentOnRollRange range in List)
			{
				if (range.From < minDoa)
					minDoa = range.From;
				if (range.To > maxDol)
					maxDol = range.To;
			}
		}

		/// <summary>The range leaving on the date (an open range leaves on the database's latest date), or null.</summary>
		public StudentOnRollRange FindFromDol(DateTime dol)
		{
			foreach (StudentOnRollRange range in List)
			{
				if (range.To == dol)
					return range;
			}
			return null;
		}

		/// <summary>The range admitted on the date (an unset start counts as the database's earliest date), or null.</summary>
		public StudentOnRollRange FindFromDoa(DateTime doa)
		{
			foreach (StudentOnRollRange range in List)
			{
				if (range.From == doa)
					return range;
			}
			return null;
		}

		/// <summary>Replaces the destination's ranges with copies of these, and its dates with these.</summary>
		public void CopyTo(StudentOnRollRanges dest)
		{
			dest.Clear();
			foreach (StudentOnRollRange range in List)
				dest.Add(range.Copy());
			dest.minDoa = minDoa;
			dest.maxDol = maxDol;
		}
	}
}
