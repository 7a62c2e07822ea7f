/*
 * Keeps a pupil's medical conditions as a list attribute in the StudentRegistrationMedicalProfile
 * domain, filled from a DataTable or through Add. Added items without a row ID receive decreasing
 * negative IDs from a static counter shared by all instances. Valid checks each non-deleted item,
 * then looks for pairs with the same person, condition and received date. isChanged and
 * GetSaveXMLContent treat any item whose Status is not Unchanged as changed.
 */
using System;
using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
  public class StudentMedicalConditions : ListAttribute
  {
    protected override IList createEmptyList()
    {
      return new ArrayList();
    }

    public ValidationErrors ValidationErrors = new ValidationErrors();

    #region construction methods

    public StudentMedicalConditions()
      : base(InformationDomainEnum.StudentRegistrationMedicalProfile)
    {
      Description = "Student Medical Conditions";
    }

    public StudentMedicalConditions(DataTable table)
      : base(InformationDomainEnum.StudentRegistrationMedicalProfile)
    {
      Description = "Student Medical Conditions";
      Populate(table);
    }

    /// <summary>
    /// The counter is shared by every collection in the process. The first ID handed out is -1,
    /// then -2 and so on.
    /// </summary>
    static int idBase = 0;
		static int nextId = idBase;

		private static int getNextId()
		{
			nextId--;
			return nextId;
		}

		#endregion construction methods

    /// <summary>
    /// Fills the StudentMedicalCondition sub - entities with the data from the table
    /// </summary>
    /// <param name="table">Any Table object</param>
    public void Populate(DataTable table)
    {
      // Populate replaces the whole list, turning each row into one StudentMedicalCondition.
      Value.Clear();
      foreach (DataRow row in table.Rows)
      {
        Value.Add(new StudentMedicalCondition(row));
      }
    }

    #region List Manipulation

    public void Add(StudentMedicalCondition item)
    {
      if (item.PerMedicalConditionIdAttribute.IsNull)
        item.PerMedicalConditionId = getNextId();
      Value.Add(item);
    }

    /// <summary>
    /// Out-of-range indexes are ignored instead of throwing.
    /// </summary>
    public void Remove(int index)
    {
      if (index >= 0 && index < Value.Count)
      {
        Value.RemoveAt(index);
      }
    }

    public void Remove(StudentMedicalCondition item)
    {
      Value.Remove(item);
    }

    /// <summary>
    /// Returns null if the item at index is not a StudentMedicalCondition. An out-of-range index
    /// throws from the list.
    /// </summary>
    public StudentMedicalCondition Item(int index)
    {
      return Value[index] as StudentMedicalCondition;
    }

    #endregion List Manipulation
            
    /// <summary>
    /// Item and duplicate checks run only when the base check passes. Deleted items are left out of
    /// the duplicate scan. The scan stops at the first duplicate, so at most one such error is
    /// reported.
    /// </summary>
    public override bool Valid()
    {
      bool valid = base.Valid();

      if (valid == true)
      {
        ValidationErrors.Clear();
        foreach (StudentMedicalCondition studentmedicalcondition in Value)
        {
          bool thisonevalid = true;
          if (studentmedicalcondition != null && studentmedicalcondition.Status != MedicalConditionStatus.Deleted)
          {
            thisonevalid = studentmedicalcondition.Valid();
          }
          if (!thisonevalid) 
          {
            this.ValidationErrors += studentmedicalcondition.ValidationErrors;
            valid = false;
          }
        }
        // Each live item is compared with every later live item. For items A, B and C the pairs
        // checked are A-B, A-C and B-C. The break leaves the inner loop, and valid being false
        // then ends the outer one.
        for(int i=0; valid==true && i<Value.Count; i++)
        {
          StudentMedicalCondition thisstudentmedicalcondition = Value[i] as StudentMedicalCondition;
          if (thisstudentmedicalcondition!=null && thisstudentmedicalcondition.Status != MedicalConditionStatus.Deleted)
          {
            int checkNextItemindex = i+1;
            while(valid==true && checkNextItemindex < Value.Count)
            {
              StudentMedicalCondition nextstudentmedicalcondition = Value[checkNextItemindex++] as StudentMedicalCondition;
              if(nextstudentmedicalcondition != null && nextstudentmedicalcondition.Status != MedicalConditionStatus.Deleted)
              {
                if(thisstudentmedicalcondition.HasSameMedicalCondition(nextstudentmedicalcondition))
                {
                  valid = false;
                  ValidationErrors.Add(new ValidationError("Same Medical Condition is found more than once","StudentMedicalConditions",nextstudentmedicalcondition));
                  break;
                }
              }
            }
          }
        }
      }
      
      return valid;
    }

    /// <summary>
    /// Reports a change if the base does or if any item's Status is not Unchanged.
    /// </summary>
    protected override bool isChanged()
    {
      bool retValue = base.isChanged();
      if (retValue == false)
      {
        foreach (StudentMedicalCondition studentmedicalcondition in this.Value)
        {
          if (studentmedicalcondition.Status != MedicalConditionStatus.Unchanged)
          {
            retValue = true;
            break;
          }
        }
      }
      return retValue;
    }

    /// <summary>
    /// Every item whose Status is not Unchanged is written, Deleted ones included, with Status in
    /// the last column.
    /// </summary>
    public string GetSaveXMLContent()
    {
      DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

      foreach (StudentMedicalCondition studentmedicalcondition in this.Value)
      {
        if (studentmedicalcondition.Status != MedicalConditionStatus.Unchanged)
        {
          studentmedicalcondition.GenerateMedicalConditionXML(xmlParameter);
        }
      }
      return xmlParameter.XMLContent(StudentMedicalCondition.GetSaveXMLColumnNames());
    }

    /// <summary>
    /// Makes each contained condition's attributes read-only. Items can still be added or removed
    /// through the list methods.
    /// </summary>
    public void SetReadOnly()
    {
      foreach (StudentMedicalCondition studentmedicalcondition in this.Value)
      {
        studentmedicalcondition.SetReadOnly();
      }
    }
  }
}
