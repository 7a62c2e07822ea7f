using System.Collections;
using System.Data;
using SYMETRO.Entities.Agencies;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The agencies a pupil is linked to; changed when a link or the list changes.
	/// </summary>
	public class AgencyLinkedStudents : ListAttribute
	{
		public AgencyLinkedStudents(InformationDomainEnum informationDomain) : base(informationDomain)
		{
		}

		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		/// <summary>Replaces the links by those of the table's rows.</summary>
		public void Populate(DataTable table)
		{
			Value = createEmptyList();
			foreach (DataRow row in table.Rows)
				Value.Add(new AgencyLinkedStudent(row));
		}

		public new AgencyLinkedStudent Item(int index)
		{
			return (AgencyLinkedStudent)Value[index];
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
