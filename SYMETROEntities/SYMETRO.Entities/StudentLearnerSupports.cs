/*
 * Keeps a student's learner support awards in an ArrayList; Populate adds one
 * StudentLearnerSupport per row and then marks everything unchanged. Changed looks at the list's
 * own flag first and only then at the items, and ToXmlParameter writes every item once anything
 * has changed.
 */
using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for StudentLearnerSupports.
	/// </summary>
	public class StudentLearnerSupports : ListAttribute
	{
		public StudentLearnerSupports() : base(InformationDomainEnum.Student)
		{
		}

		/// <summary>
		/// The call to this() fixes the domain at Student; the infoDomain argument is not passed
		/// on.
		/// </summary>
		public StudentLearnerSupports(InformationDomainEnum infoDomain, DataTable table) : this()
		{
			Populate(table);
		}

		/// <summary>
		/// Rows are added to whatever the list already holds; nothing is cleared first.
		/// </summary>
		public void Populate(DataTable table)
		{
			foreach(DataRow row in table.Rows)
			{
				this.Add(new StudentLearnerSupport(row));
			}

			ClearChangeFlags();
		}

		#region ListAttribute implementation

		protected override IList createEmptyList() 
		{
			return new ArrayList();
		}
		#endregion

		public void Add(StudentLearnerSupport item)
		{
			this.Value.Add(item);
		}

		public void Remove(StudentLearnerSupport item)
		{
			this.Value.Remove(item);
		}

		/// <summary>
		/// Stops scanning at the first changed item.
		/// </summary>
		public bool Changed()
		{
			bool changed = base.Changed();

			if(!changed)
			{
				foreach(StudentLearnerSupport il in Value)
				{
					if(il.Changed())
					{
						changed = true;
						break;
					}
				}
			}

			return changed;
		}


		public void ClearChangeFlags()
		{
			this.ClearChangeFlag();
			foreach(StudentLearnerSupport il in this.Value)
				il.ClearChangeFlags();
		}

		/// <summary>
		/// Returns null when nothing changed, so callers can skip the save.
		/// </summary>
		public string ToXmlParameter()
		{
			if (!Changed())
				return null;

			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			foreach(StudentLearnerSupport il in Value)
				xmlParameter.AppendData(il.FieldValues());

			return xmlParameter.XMLContent(StudentLearnerSupport.GetFieldNames());
		}

		/// <summary>
		/// Set all the studentsLearnerSupports to read-only
		/// </summary>
		public void SetReadOnly(bool state)
		{
			// Each item's whole attribute collection is switched to the given read-only state.
			foreach(StudentLearnerSupport il in Value)
				il.Attributes.SetAllReadOnly(state);
		}
	}
}
