/*
 * ListAttribute whose empty list is created as an ArrayList, holding AllocateStudent entries
 * loaded one per DataTable row, and which tells a grid editor which six columns to show.
 */
namespace SYMETRO.Entities
{
	using System;
	using System.Data;
	using System.Collections;
	
	public class AllocateStudentsList : ListAttribute, IGridEditView
	{
		#region Attributes, Properties and Private Members

		protected override System.Collections.IList createEmptyList()
		{
			return new ArrayList();
		}
		public ValidationErrors ValidationErrors = new ValidationErrors();
		#endregion

		#region Constructors

		public AllocateStudentsList() : base(InformationDomainEnum.None)
		{
		}

		public AllocateStudentsList(InformationDomainEnum domain, DataTable dataTable) : base(domain)
		{
			this.Populate(dataTable);
		}

		#endregion

		#region Methods

		public void Populate(DataTable dataTable)
		{
			// Populate replaces rather than appends: the old entries are cleared first.
			this.Value.Clear();
			
			foreach (DataRow row in dataTable.Rows)
			{
				this.Add(new AllocateStudent(row));
			}
		}

		public void Add(AllocateStudent allocateStudent)
		{
			this.Value.Add(allocateStudent);
		}

		public void Insert(int index, AllocateStudent allocateStudent)
		{
			this.Value.Insert(index, allocateStudent);
		}

		public void Remove(int index)
		{
			// An index outside 0 to Count - 1 is ignored rather than throwing.
			if(index >=0 && index < this.Value.Count)
				this.Value.RemoveAt(index);
		}

		public void Remove(AllocateStudent allocateStudent)
		{
			this.Value.Remove(allocateStudent);
		}

		public AllocateStudent Item(int itemIndex)
		{
			// Returns null when the entry at that index is not an AllocateStudent.
			return this.Value[itemIndex] as AllocateStudent;
		}

		public GridEditViewColumns GetGridColumns()
		{
			GridEditViewColumns columns = new GridEditViewColumns();
			// The second and third strings name a property and its attribute property on
			// AllocateStudent or its base, such as YearGroup and YearGroupAttribute.
			columns.Add(new GridEditViewColumn("Surname", "Surname", "SurnameAttribute" ));
			columns.Add(new GridEditViewColumn("Forename", "Forename", "ForenameAttribute" ));
			columns.Add(new GridEditViewColumn("Gender", "Gender", "GenderAttribute" ));
			columns.Add(new GridEditViewColumn("Year Group", "YearGroup", "YearGroupAttribute" ));
			columns.Add(new GridEditViewColumn("Reg Group", "RegGroup", "RegGroupAttribute" ));
			columns.Add(new GridEditViewColumn("House", "House", "HouseAttribute" ));

			return columns;		
		}
		#endregion

	}
}
