/*
 * Keeps a list of StudentAddress records on top of ListAttribute, filled from a DataTable or
 * edited by index or item. Valid checks the list itself, then each address not marked Deleted.
 */
using System;
using System.Data;
using System.Collections;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	public class StudentAddresses:ListAttribute 
	{
		public ValidationErrors ValidationErrors = new ValidationErrors();

		public StudentAddresses(InformationDomainEnum domain) : base(domain)
		{
		}

		public StudentAddresses(InformationDomainEnum domain, DataTable table): base(domain)
		{
			this.Populate(table);
		}

		public void Populate(DataTable table)
		{
			// Clearing first makes repeated calls replace the contents, one record per row.
			this.Value.Clear();

			foreach(DataRow row in table.Rows)
				this.Value.Add(new StudentAddress(row));
		}

		public void Add(StudentAddress item)
		{
			this.Value.Add(item);

		}

		public void Remove(int index)
		{
			// Out-of-range indexes are silently ignored.
			if (index >= 0 && index < this.Value.Count)
				this.Value.RemoveAt(index);
		}

		public void Remove(StudentAddress item)
		{
			this.Value.Remove(item);
		}



		public StudentAddress Item(int itemIndex)
		{
			return this.Value[itemIndex] as StudentAddress;
		}

		public override bool Valid()
		{
			bool result = base.Valid();

			if (result)
			{
				this.ValidationErrors.Clear();

				// Null and Deleted entries leave result true. The loop stops at the first invalid
				// address, and only that address's errors are appended. If base.Valid fails, the
				// old errors are left in place.
				foreach(StudentAddress address in this.Value)
				{
					if (address != null && address.Status != StudentAddressStatus.Deleted)
						result = address.Valid();

					if (!result)
					{
						this.ValidationErrors += address.ValidationErrors;
						break;
					}
				}
			}
			return result;
		}

		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

	}
}
