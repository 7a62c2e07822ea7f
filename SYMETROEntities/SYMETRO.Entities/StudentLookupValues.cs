/*
 * Defines the pupil lookup entity types, each a DataLookup built from a row. Apart from
 * MedicalEvent they add nothing, so the type alone tells one lookup list from another, as when
 * GetCurrentEnrolmentStatuses casts its items to DFESEnrolmentStatus.
 */
using System.Data;

namespace SYMETRO.Entities
{
	// The values of the pupil lookups that LookupCache and ContactCache hold, each read from a row's
	// id, code, description and active columns.

	public class DFESEnrolmentStatus : DataLookup
	{
		public DFESEnrolmentStatus(DataRow row) : base(row) { }
	}

	public class LeavingReason : DataLookup
	{
		public LeavingReason(DataRow row) : base(row) { }
	}

	public class StudentDestination : DataLookup
	{
		public StudentDestination(DataRow row) : base(row) { }
	}

	public class StudentGroundsForRemoval : DataLookup
	{
		public StudentGroundsForRemoval(DataRow row) : base(row) { }
	}

	public class LearningAimsWithdrawalReason : DataLookup
	{
		public LearningAimsWithdrawalReason(DataRow row) : base(row) { }
	}

	public class RelationType : DataLookup
	{
		/// <summary>
		/// The parameterless constructor lets a RelationType exist without a row; only this type
		/// and ContactPrioritySource offer one.
		/// </summary>
		public RelationType() { }

		public RelationType(DataRow row) : base(row) { }
	}

	public class ContactPrioritySource : DataLookup
	{
		public ContactPrioritySource() { }

		public ContactPrioritySource(DataRow row) : base(row) { }
	}

	public class ContactStatus : DataLookup
	{
		public ContactStatus(DataRow row) : base(row) { }
	}

	public class HealthAndPhysicalActivities : DataLookup
	{
		public HealthAndPhysicalActivities(DataRow row) : base(row) { }
	}

	public class MedicalCondition : DataLookup
	{
		public MedicalCondition(DataRow row) : base(row) { }
	}

	/// <summary>A medical event, of the event type its medical_event_type_id column gives.</summary>
	public class MedicalEvent : DataLookup
	{
		private readonly IntegerAttribute medicalEventTypeId = new IntegerAttribute(InformationDomainEnum.StudentMedicalDetails);

		public MedicalEvent(DataRow row) : base(row)
		{
			// Binds after the base constructor has read the common columns. Per SqlBinding, a row
			// without this column leaves the attribute as constructed, and a DBNull sets it null.
			SqlBinding.BindAttribute(row, "medical_event_type_id", medicalEventTypeId);
		}

		/// <summary>
		/// Exposes the attribute itself so callers can test IsNull, which the int
		/// MedicalEventTypeId cannot show.
		/// </summary>
		public IntegerAttribute MedicalEventTypeIdAttribute
		{
			get { return medicalEventTypeId; }
		}

		public int MedicalEventTypeId
		{
			get { return medicalEventTypeId.Value; }
		}
	}

	public class MedicalEventType : DataLookup
	{
		public MedicalEventType(DataRow row) : base(row) { }
	}

	public class ParentalConsent : DataLookup
	{
		public ParentalConsent(DataRow row) : base(row) { }
	}

	public class P16EmploymentType : DataLookup
	{
		public P16EmploymentType(DataRow row) : base(row) { }
	}

	/// <summary>
	/// LookupCache loads this type from table 13 into the list that GetTransportTypes returns.
	/// </summary>
	public class FeesTransportType : DataLookup
	{
		public FeesTransportType(DataRow row) : base(row) { }
	}

	public class ReferralReasonEotas : DataLookup
	{
		public ReferralReasonEotas(DataRow row) : base(row) { }
	}

	public class APProviderReason : DataLookup
	{
		public APProviderReason(DataRow row) : base(row) { }
	}
}
