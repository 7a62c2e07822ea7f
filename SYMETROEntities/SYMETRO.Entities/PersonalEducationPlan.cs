using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A personal education plan of a child in care: a dated record with the people who contributed
	/// to it and its documents.
	/// </summary>
	public class PersonalEducationPlan : PersonalDatedRecord
	{
		private readonly List<AbstractAttribute[]> contributors = new List<AbstractAttribute[]>();
		private readonly Documents documents = new Documents();

		/// <summary>
		/// The plan of the row (record_id, person_id, start_date, end_date), with the contributor rows
		/// (record_id, contributor_id, role) and document rows (record_id, document_id,
		/// document_type_id) of the same record_id.
		/// </summary>
		public PersonalEducationPlan(int personIdentifier, DataRow row, DataTable contributorTable, DataTable documentTable)
			: base(personIdentifier, row)
		{
			foreach (DataRow contributorRow in contributorTable.Select("record_id = " + ID))
			{
				IntegerAttribute contributorId = new IntegerAttribute(InformationDomainEnum.Lac);
				StringAttribute role = new StringAttribute(InformationDomainEnum.Lac);
				SqlBinding.BindAttribute(contributorRow, "contributor_id", contributorId);
				SqlBinding.BindAttribute(contributorRow, "role", role);
				contributors.Add(new AbstractAttribute[] { contributorId, role });
			}
			foreach (DataRow documentRow in documentTable.Select("record_id = " + ID))
				documents.Add(new Document(documentRow));
		}

		public Documents Documents
		{
			get { return documents; }
		}

		/// <summary>Appends a row per contributor, under GetFieldContributorNames.</summary>
		public void GetContributorsXML(DatabaseXMLParameter xmlParameter)
		{
			foreach (AbstractAttribute[] contributor in contributors)
				xmlParameter.AppendData(ID, PersonId, contributor[0], contributor[1]);
		}

		public static string[] GetFieldContributorNames()
		{
			return new string[] { "RecordId", "PersonId", "ContributorId", "Role" };
		}
	}

	/// <summary>
	/// The personal education plans of a pupil during one time in care.
	/// </summary>
	public class PersonalEducationPlans : PersonalDatedRecords
	{
		public PersonalEducationPlans(int personIdentifier) : base(personIdentifier)
		{
		}

		/// <summary>
		/// The plans that start within the time in care, from the tables 0 (plans), 1 (contributors)
		/// and 2 (documents).
		/// </summary>
		public PersonalEducationPlans(int personIdentifier, Hashtable pepTables, InCareMembership membership) : base(personIdentifier)
		{
			DataTable contributorTable = (DataTable)pepTables[1];
			DataTable documentTable = (DataTable)pepTables[2];
			foreach (DataRow row in ((DataTable)pepTables[0]).Rows)
			{
				PersonalEducationPlan plan = new PersonalEducationPlan(personIdentifier, row, contributorTable, documentTable);
				if (plan.StartDate >= membership.StartDate.Date && (membership.EndDateAttribute.IsNull || plan.StartDate <= membership.EndDate))
					Add(plan);
			}
			Sort();
			ClearChangedFlags();
		}
	}
}
