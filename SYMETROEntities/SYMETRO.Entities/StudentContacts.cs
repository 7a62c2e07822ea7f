/*
 * Holds a student's contacts as a list attribute whose Value is an ArrayList of StudentContact,
 * filled with one contact per table row. Contacts marked Deleted stay in the list so they are
 * still saved, but validation and the duplicate check skip them, and Add drops them when the same
 * person is added again as Unchanged. GetSaveXMLContent writes only contacts whose status is not
 * Unchanged. The explicit IContactRelations members cast to StudentContact, so other relation
 * types throw InvalidCastException.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
  public class StudentContacts : ListAttribute, IContactRelations
	{
    public ValidationErrors ValidationErrors = new ValidationErrors();

    public StudentContacts()
      : base(InformationDomainEnum.idStudentContactWrite)
    {
    }

    public StudentContacts(DataTable table)
      : base(InformationDomainEnum.idStudentContactWrite)
    {
      Populate(table);
    }

    public void Populate(DataTable table)
    {
      // Existing entries are dropped before the table rows are added.
      Value.Clear();
      foreach(DataRow row in table.Rows)
      {
        Value.Add(new StudentContact(row));
      }
    }

    /// <summary>
    /// Gives the list attribute an ArrayList to hold its values.
    /// </summary>
    protected override IList createEmptyList()
    {
      return new ArrayList();
    }

		public void Add(StudentContact item)
		{
      // an unchanged contact replaces any deleted entry for the same student and contact person
      ArrayList found = new ArrayList();
      // Only an Unchanged item replaces deleted entries; items with any other status are appended
      // alongside them.
      if (Value.Count > 0 && item.Status == StudentContactStatus.Unchanged)
      {
        foreach (StudentContact contact in Value)
        {
          if (contact.Status == StudentContactStatus.Deleted)
          {
            if (contact.StudentId == item.StudentId && contact.ContactPerson.PersonID == item.ContactPerson.PersonID)
            {
              found.Add(contact);
            }
          }
        }

        // delete contact without keeping track of it
        for (int index = 0; index < found.Count; index++)
        {
          // Removal happens after the scan, since changing Value inside its foreach would
          // invalidate the enumerator.
          Remove(found[index] as StudentContact);
        }
      }

		  Value.Add(item);
		}

    public void Remove(int index)
    {
      // Check to see there is something to be removed.
      if (index >= 0 && index < Value.Count)
      {
        Value.RemoveAt(index);
      }
    }

    public void Remove(StudentContact item)
    {
      // Removes the entry outright, with no Deleted marking; ArrayList ignores an item that is not
      // present.
      Value.Remove(item);
    }

    public StudentContact Item(int index)
    {
      // Returns null if the entry is not a StudentContact.
      return Value[index] as StudentContact;
    }

    public int IndexOf(StudentContact item)
    {
      return Value.IndexOf(item);
    }

    public override bool Valid()
    {

      // Contacts are checked only when the list attribute itself passes.
      bool valid = base.Valid();

      if (valid)
      {
        ValidationErrors.Clear();

        // Stops at the first invalid contact and adds its errors to this list.
        foreach (StudentContact contact in Value)
        {
          // a contact marked as deleted is not required to be valid.
          if (contact != null && contact.Status != StudentContactStatus.Deleted)
          {
            // valid takes each checked contact's result; null and Deleted contacts leave it true.
            valid = contact.Valid();
          }

          if (!valid)
          {
            ValidationErrors += contact.ValidationErrors;
            break;
          }
        }

        // test for duplicate contact use for loops to terminate loop once problem found
        for (int outerIndex = 0; valid && outerIndex < Value.Count; outerIndex++)
        {
          // Pairwise check of live contacts: with A, B, C it compares A-B, A-C, then B-C, stopping
          // at the first shared person and reporting the later contact of the pair.
          StudentContact c1 = Value[outerIndex] as StudentContact;

          if (c1 != null && c1.Status != StudentContactStatus.Deleted)
          {
            for (int innerIndex = outerIndex + 1;
                 valid && innerIndex < Value.Count;
                 innerIndex++)
            {
              StudentContact c2 = Value[innerIndex] as StudentContact;

              if (c2 != null && c2.Status != StudentContactStatus.Deleted)
              {
                if (c1.HasSameContactPerson(c2))
                {
                  // invalid condition found
                  valid = false;
                  ValidationErrors.Add(new ValidationError("Same contact is found more than once",
                                                           "StudentContacts",
                                                           c2));
                }
              }
            }
          }
        }
      }

      return valid;
    }

    /// <summary>
    /// Adds another student's contacts to this list, skipping any whose person is already present;
    /// each added item is reassigned to personId, marked New and given RelationId 0. The items
    /// themselves are added, not copies, so entries in newContacts are altered as well.
    /// </summary>
    public void CopyContacts(StudentContacts newContacts, int personId)
    {
      foreach(StudentContact newItem in newContacts.Value)
      {
        bool found = false;

        // Value grows as items are added, so a person repeated within newContacts is added only
        // once.
        foreach(StudentContact oldItem in Value)
        {
          // if students have the same contact (eg. siblings) then don't copy them
          if( oldItem.HasSameContactPerson( newItem ) )
          {
            found = true;
            break;
          }
        }

        if( !found )
        {
          newItem.StudentId = personId;
          newItem.Status = StudentContactStatus.New;
          newItem.RelationId = 0;           // reset to uninitialised value
          // Status is New, so Add appends without replacing deleted entries.
          Add(newItem);
        }
      }
    }

    /// <summary>
    /// True when any contact reports a change; otherwise compares the previous and current counts,
    /// so a contact removed outright still shows as a change.
    /// </summary>
    public bool Changed()
    {
      bool changed = false;

      foreach (StudentContact item in Value)
      {
        if (item.Changed())
          return true;
      }

      if(!changed)
      {
        changed = (base.PreviousValue.Count != base.Value.Count);  
      }

      return changed;
    }

    public void SetReadOnly()
	  {
      foreach (StudentContact item in Value)
      {
        item.SetReadOnly();
      }

 	  }

    public void UpdateStudentContact(StudentContact existingContact, StudentContact newContact)
    {
      // Assign copies newContact's Status first, so the check below looks at that copied status:
      // Unchanged becomes Updated, any other status is kept.
      existingContact.Assign(newContact);
      if (existingContact.Status == StudentContactStatus.Unchanged)
      {
        existingContact.Status = StudentContactStatus.Updated;
      }
    }

    public string GetSaveXMLContent()
    {
      DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

      foreach (StudentContact contact in Value)
      {
        // Unchanged contacts are left out; every other status, such as New, Updated or Deleted, is
        // written.
        if (contact.Status != StudentContactStatus.Unchanged)
        {
          contact.GenerateStudentContactXML(xmlParameter);
        }
      }

      return xmlParameter.XMLContent(StudentContact.GetSaveXMLColumnNames());
    }

    void IContactRelations.Add(IContactRelation contactRelation)
    {
      this.Add((StudentContact)contactRelation);
    }

    void IContactRelations.Remove(IContactRelation contactRelation)
    {
      this.Remove((StudentContact)contactRelation);
    }

    IContactRelation IContactRelations.Item(int index)
    {
      // Direct cast, so a non-contact entry throws here, whereas Item returns null.
      return (IContactRelation) Value[index];
    }

    void IContactRelations.ClearChangeFlags()
    {
      ClearChangeFlag();
    }

    ValidationErrors IContactRelations.ValidationErrors
    {
      get { return ValidationErrors; }
    }

    IList IContactRelations.Value
    {
      get { return Value; }
    }
  }
}
