/*
 * Keeps one person's child protection records as a list that is sorted after loading, adding a
 * collection or removing, and writes the records out as an XML parameter. Loading from a table
 * goes through Populate and then clears changed flags, so freshly read rows do not count as edits.
 * Records built here always take this collection's personId.
 */
using System;
using System.Data;
using SYMETRO.EntityCommon;
using SYMETRO.AttributeCommon;


namespace SYMETRO.Entities
{
	/// <summary>
	/// Holds a collection of child protection records.  Entity constraints on date apply
	/// </summary>
	public class ChildProtectionRecords : PersonalDatedRecords 
	{
		public ChildProtectionRecords(int personIdentifier):base(personIdentifier)
		{    
			informationDomain = InformationDomainEnum.CHILD_PROTECTION;
		}

		public ChildProtectionRecords(int personIdentifier, DataTable table):this(personIdentifier)
		{	
			Populate(table);
			ClearChangedFlags();
		}

		/// <summary>
		/// Each source record is rebuilt through the record's cloning constructor under
		/// personIdentifier, so the new collection holds new record instances rather than the
		/// source's.
		/// </summary>
		public ChildProtectionRecords(int personIdentifier, ChildProtectionRecords valueToClone) : this(personIdentifier)
		{
			{
				foreach(ChildProtectionRecord record in valueToClone.List)
				{
					// Clone the record taking account of person id
					add(new ChildProtectionRecord(personIdentifier, record));
				}
			}
		}
	
		/// <summary>
		/// Unlike the cloning constructor, this adds the very record objects held by
		/// recordsToAssign, so both collections then share the same instances.
		/// </summary>
		public void Assign(ChildProtectionRecords  recordsToAssign, bool clearChangedFlags)
		{
			base.Clear();
			foreach (ChildProtectionRecord record in recordsToAssign)
			{
				Add(record);
			}
            if (clearChangedFlags) ClearChangedFlags(); 
		}

		public new int Add(ChildProtectionRecord item)
		{
			return base.Add(item);
		}

		public void Add(ChildProtectionRecords items)
		{		
			base.Add(items);
			// finally the list is sorted.
			Sort();
		}

		//------------------------------------------------
		private void add(ChildProtectionRecord item)
		{
			base.Add(item);
		}


		public ChildProtectionRecord RecordOnDate(DateTime date)
		{
			return base.RecordOnDate(date) as ChildProtectionRecord ;
		}

		public void Remove(ChildProtectionRecord item)
		{
			base.Remove(item);
			Sort();

		}

		public new ChildProtectionRecord this [int index]
		{
			get{return base[index] as ChildProtectionRecord ; }
		}


		public override void Populate(System.Data.DataTable table)
		{
			base.Clear();
			foreach(DataRow row in table.Rows)
			{
				this.add(new ChildProtectionRecord(personId, row));
			}
			// finally the list is sorted.
			Sort();
		}

		/// <summary>
		/// With changedOnly false every record is written; with it true only records whose
		/// Changed() returns true. Each row's values come from FieldValues in the order named by
		/// GetFieldNames, so the two lists must stay aligned.
		/// </summary>
		public override string ToXmlParameter(bool changedOnly)
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			foreach (ChildProtectionRecord record in List)
			{
				if ((changedOnly && record.Changed()) || !changedOnly)
				{
					xmlParameter.AppendData(record.FieldValues());
				}
			}
			return xmlParameter.XMLContent((ChildProtectionRecord.GetFieldNames()));
		}

		/// <summary>
		/// Returns a blank record for this collection's person; it is not added to the list.
		/// </summary>
		public ChildProtectionRecord GetNewDetail(bool readOnly)
		{
			ChildProtectionRecord record = new ChildProtectionRecord(personId); 
			if (readOnly)
				record.SetReadOnly(readOnly);
			return record;
		}
	}
}
