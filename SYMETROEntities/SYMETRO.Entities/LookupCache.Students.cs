/*
 * Holds the pupil lookup lists as shared static collections, which PopulateStudentLookups replaces
 * from a DataSet of 16 tables, each table position feeding one list through the load helper. Until
 * that call runs, every getter returns the empty collection its field starts with. The getters
 * hand back the cached instance itself, so anything a caller adds to or removes from it is seen by
 * every other caller; only GetCurrentEnrolmentStatuses builds a fresh collection. A later populate
 * call swaps in new instances, and callers that kept an old reference go on seeing the old values.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The pupil lookups.
	/// </summary>
	public static partial class LookupCache
	{
		/// <summary>
		/// Each field starts as an empty collection rather than null, so code that reads a lookup
		/// before it is loaded iterates nothing instead of hitting a null reference.
		/// </summary>
		private static AbstractCollection dfesEnrolmentStatuses = new AbstractCollection();
		private static AbstractCollection leavingReasons = new AbstractCollection();
		private static AbstractCollection studentDestinations = new AbstractCollection();
		private static AbstractCollection studentGroundsForRemovals = new AbstractCollection();
		private static AbstractCollection learningAimsWithdrawalReasons = new AbstractCollection();
		private static AbstractCollection relationTypes = new AbstractCollection();
		private static AbstractCollection contactPrioritySources = new AbstractCollection();
		private static AbstractCollection healthAndPhysicalActivities = new AbstractCollection();
		private static AbstractCollection medicalConditions = new AbstractCollection();
		private static AbstractCollection medicalEvents = new AbstractCollection();
		private static AbstractCollection medicalEventTypes = new AbstractCollection();
		private static AbstractCollection parentalConsents = new AbstractCollection();
		private static AbstractCollection p16EmploymentTypes = new AbstractCollection();
		private static AbstractCollection transportTypes = new AbstractCollection();
		private static AbstractCollection referralReasonsEOTAS = new AbstractCollection();
		private static AbstractCollection reasonsForAPadmission = new AbstractCollection();

		/// <summary>
		/// Loads the pupil lookups, one table each in this order: DfES enrolment statuses, leaving
		/// reasons, destinations, grounds for removal, learning aims withdrawal reasons, relation
		/// types, contact priority sources, health and physical activities, medical conditions,
		/// medical events, medical event types, parental consents, P16 employment types, fees
		/// transport types, EOTAS referral reasons, reasons for AP admission.
		/// </summary>
		public static void PopulateStudentLookups(DataSet data)
		{
			// Tables are taken strictly by position, so the DataSet must hold at least 16 in the
			// order listed above. A missing table throws partway through, after the earlier fields
			// have already been replaced, while the later fields keep their old lists.
			dfesEnrolmentStatuses = load(data.Tables[0], row => new DFESEnrolmentStatus(row));
			leavingReasons = load(data.Tables[1], row => new LeavingReason(row));
			studentDestinations = load(data.Tables[2], row => new StudentDestination(row));
			studentGroundsForRemovals = load(data.Tables[3], row => new StudentGroundsForRemoval(row));
			learningAimsWithdrawalReasons = load(data.Tables[4], row => new LearningAimsWithdrawalReason(row));
			relationTypes = load(data.Tables[5], row => new RelationType(row));
			contactPrioritySources = load(data.Tables[6], row => new ContactPrioritySource(row));
			healthAndPhysicalActivities = load(data.Tables[7], row => new HealthAndPhysicalActivities(row));
			medicalConditions = load(data.Tables[8], row => new MedicalCondition(row));
			medicalEvents = load(data.Tables[9], row => new MedicalEvent(row));
			medicalEventTypes = load(data.Tables[10], row => new MedicalEventType(row));
			parentalConsents = load(data.Tables[11], row => new ParentalConsent(row));
			p16EmploymentTypes = load(data.Tables[12], row => new P16EmploymentType(row));
			transportTypes = load(data.Tables[13], row => new FeesTransportType(row));
			referralReasonsEOTAS = load(data.Tables[14], row => new ReferralReasonEotas(row));
			reasonsForAPadmission = load(data.Tables[15], row => new APProviderReason(row));
		}

		/// <summary>
		/// Builds a new collection instead of filling the field in place, adding one entity per row
		/// in row order; an empty table gives an empty list.
		/// </summary>
		private static AbstractCollection load(DataTable table, Func<DataRow, IIDCodeDescriptionEntity> create)
		{
			AbstractCollection values = new AbstractCollection();
			foreach (DataRow row in table.Rows)
				values.Add(create(row));
			return values;
		}

		public static AbstractCollection DFESEnrolmentStatuses
		{
			get { return dfesEnrolmentStatuses; }
		}

		public static AbstractCollection LeavingReasons
		{
			get { return leavingReasons; }
		}

		/// <summary>
		/// Returns the same instance as the DFESEnrolmentStatuses property.
		/// </summary>
		public static AbstractCollection GetDFESEnrolmentStatuses() { return dfesEnrolmentStatuses; }

		/// <summary>The enrolment statuses still in use (active).</summary>
		public static AbstractCollection GetCurrentEnrolmentStatuses()
		{
			// Builds a new collection on each call, so a caller may change it without touching the
			// cache. Items keep the cached order: statuses A (active), B (inactive) and C (active)
			// give A, C.
			AbstractCollection current = new AbstractCollection();
			// The foreach casts every item to DFESEnrolmentStatus, which holds because
			// PopulateStudentLookups fills this list only with that type.
			foreach (DFESEnrolmentStatus status in dfesEnrolmentStatuses)
			{
				if (status.ActiveAttribute.Value)
					current.Add(status);
			}
			return current;
		}

		public static AbstractCollection GetLeavingReasons() { return leavingReasons; }

		public static AbstractCollection GetStudentDestinations() { return studentDestinations; }

		public static AbstractCollection GetStudentGroundsForRemovals() { return studentGroundsForRemovals; }

		public static AbstractCollection GetLearningAimsWithrawalReasons() { return learningAimsWithdrawalReasons; }

		public static AbstractCollection GetRelationTypes() { return relationTypes; }

		public static AbstractCollection GetContactPrioritySources() { return contactPrioritySources; }

		public static AbstractCollection GetHealthAndPhysicalActivities() { return healthAndPhysicalActivities; }

		public static AbstractCollection GetMedicalConditions() { return medicalConditions; }

		public static AbstractCollection GetMedicalEvents() { return medicalEvents; }

		public static AbstractCollection GetMedicalEventTypes() { return medicalEventTypes; }

		public static AbstractCollection GetParentalConsents() { return parentalConsents; }

		public static AbstractCollection GetP16EmploymentTypes() { return p16EmploymentTypes; }

		public static AbstractCollection GetTransportTypes() { return transportTypes; }

		public static AbstractCollection GetReferralReasonEOTAS() { return referralReasonsEOTAS; }

		public static AbstractCollection GetReasonForAPadmission() { return reasonsForAPadmission; }
	}
}
