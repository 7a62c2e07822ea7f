using System;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// What went wrong with a pupil's dated group memberships.
	/// </summary>
	public enum StudentHistoryMembershipErrorsEnum
	{
		NoError,
		/// <summary>The memberships leave part of an on-roll range uncovered, or run past it.</summary>
		GapInMembership,
		/// <summary>A membership lies outside the pupil's time on roll.</summary>
		OutsideOnRoll,
		/// <summary>A membership ends before it starts.</summary>
		EndBeforeStart
	}

	/// <summary>
	/// The result of checking dated memberships: the error found and the span it concerns;
	/// a new instance means no error.
	/// </summary>
	public class DateRangeValidation
	{
		public DateRangeValidation() : this(DateTime.MinValue, DateTime.MinValue, StudentHistoryMembershipErrorsEnum.NoError)
		{
		}

		public DateRangeValidation(DateTime startDate, DateTime endDate, StudentHistoryMembershipErrorsEnum result)
		{
			StartDate = startDate;
			EndDate = endDate;
			Result = result;
		}

		public DateTime StartDate { get; private set; }

		public DateTime EndDate { get; private set; }

		public StudentHistoryMembershipErrorsEnum Result { get; private set; }

		/// <summary>The membership at fault, set by the caller.</summary>
		public object Tag { get; set; }
	}
}
