using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Aggregate for student nationalities
	/// </summary>
	public class StudentNationalitys : ListAttribute
	{
		/// <summary>
		/// Filled only from the first invalid item found by Valid().
		/// </summary>
		public ValidationErrors ValidationErrors = new ValidationErrors();


		/// <summary>
		/// Standard constructor for an empty list
		/// </summary>
		public StudentNationalitys(InformationDomainEnum domain)
			: base(domain)
		{
		}

		/// <summary>
		/// Populates a Student Nationalities Entity with records in a DataTable.
		/// </summary>
		/// <param name="domain">the domain of host data</param>
		/// <param name="table">data</param>
		public StudentNationalitys(InformationDomainEnum domain, DataTable table)
			: base(domain)
		{
			Populate(table);
		}

		#region Child factory implementation
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}
		#endregion

		/// <summary>
		/// Populates the nationality collection with records in a DataTable.
		/// </summary>
		/// <param name="table">data</param>
		public void Populate(DataTable table)
		{
			// Any existing items are discarded before loading the table.
			this.Value.Clear();
			foreach (DataRow row in table.Rows)
			{
				this.Value.Add(new StudentNationality(row));
			}
		}

		/// <summary>
		/// Add an item to the list = a n incoming nationality for this student
		/// </summary>
		public void Add(StudentNationality item)
		{
			Value.Add(item);
		}

		/// <summary>
		/// Remove item at given Index
		/// </summary>
		/// <param name="index"></param>
		public void Remove(int index)
		{
			// Out-of-range indexes are silently ignored.
			if (index >= 0 && index < this.Value.Count)
			{
				this.Value.RemoveAt(index);
			}
		}

		/// <summary>
		/// Remove a given item from the list
		/// </summary>
		/// <param name="item"></param>
		/// 
		public void Remove(StudentNationality item)
		{
			this.Value.Remove(item);
		}

		/// <summary>
		/// Returns the given item in the list
		/// </summary>
		public StudentNationality Item(int itemIndex)
		{
			// Throws for an out-of-range index; returns null if the slot holds another type.
			return (this.Value[itemIndex] as StudentNationality);
		}


		/// <summary>
		/// Checks whether all attributes have valid values.
		/// </summary>
		/// <returns>True if attributes valid</returns>
		public override bool Valid() 
		{
			// Items are checked only when the base check passes; the error list is then reset.
			bool valid = base.Valid();

			if (valid)
			{
				ValidationErrors.Clear();

				foreach (StudentNationality item in this.Value)
				{
					// Deleted and null items are skipped, but valid keeps its previous value for
					// them.
					if (item != null && item.Status != NationalityStatus.Deleted)
						valid = item.Valid();

					if (!valid) 
					{
						// Only the first failing item's errors are kept; the loop stops there.
						ValidationErrors += item.ValidationErrors;
						break; //out of foreach
					}
				}
			}
			return valid;
		}

		/// <summary>
		/// Checks whether any attribute has changed
		/// </summary>
		protected override bool isChanged()
		{
			bool changed = base.isChanged();

			if (!changed) 
			{
				
				foreach (StudentNationality item in this.Value)
				{
					if (item.Status != NationalityStatus.Unchanged)
					{
						changed = true;
						break;
					}
				}

			}
			return changed;

		}

		public void SetReadOnly()
		{
			foreach (StudentNationality item in this.Value)
			{
				item.SetReadOnly();
			}

		}

		/// <summary>
		/// Updates a nationality for a student. Assigns new nationality data to an existing nationality.
		/// </summary>
		/// <param name="existingNationality">Nationality to update.</param>
		/// <param name="newNationality">Nationality with new details.</param>
		public void UpdateStudentNationality(StudentNationality existingNationality, StudentNationality newNationality)
		{
			existingNationality.Assign(newNationality);

			// Only Unchanged items are promoted to Existing, so New and Deleted keep their status.
			if (existingNationality.Status == NationalityStatus.Unchanged && existingNationality.Changed())
			{
				existingNationality.Status = NationalityStatus.Existing;
			}
		}

		/// <summary>
		/// Index of nationality with specified ID.
		/// </summary>
		/// <param name="nationalityID">ID of the nationality to find index.</param>
		/// <returns>Index of nationality.</returns>
		public int IndexOf(int nationalityID)
		{
			foreach (StudentNationality nationality in this.Value)
			{
				if (nationalityID == nationality.NationalityID)
				{
					return this.Value.IndexOf(nationality);
				}
			}
			return -1;
		}

		/// <summary>
		/// Generates a unique ID.
		/// </summary>
		/// <returns>A unique ID.</returns>
		public int GenerateUniqueID()
		{
			// Temporary IDs count down from -1 and skip any already in use, keeping them apart
			// from positive database IDs; with IDs -1 and -2 present it returns -3.
			for (int idCandidate = -1; idCandidate > int.MinValue; idCandidate--)
			{
				if (this.IndexOf(idCandidate) < 0)
				{
					return idCandidate;
				}
			}
			throw new Exception("Unique nationality ID cannot be generated");
		}

		#region priviledge checking methods.
		/// <summary>
		/// Return the Changed Nationality items as xml
		/// </summary>
		/// <returns></returns>
		public string GetSaveXMLContent()
		{
			DatabaseXMLParameter xmlData = new DatabaseXMLParameter();
			foreach (StudentNationality item in this.Value)
			{
				// Deleted and New items are written even when no attribute changed.
				if (item.Changed() || item.Status == NationalityStatus.Deleted || item.Status == NationalityStatus.New)
				{
					item.GenerateNationalityXML(xmlData);
				}
			}
			return xmlData.XMLContent(StudentNationality.GetSaveXMLColumnNames());
		}
		#endregion
	}
}
