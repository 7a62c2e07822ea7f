/*
 * Keeps an ArrayList of StudentLeaver objects, skipping additions that are already present, and
 * builds database XML from them. Leavers whose attributes changed go into GetSaveXMLContent, and
 * leavers whose destination code is "TT" go into GetXMLContentToCreateApp. Valid checks every
 * leaver and gathers their errors into one list.
 */
using System.Collections;

namespace SYMETRO.Entities
{
  public class StudentLeavers : ArrayList
	{
    public ValidationErrors ValidationErrors = new ValidationErrors();

    public StudentLeavers()
    {
      AbstractAttribute.ClearChangeFlags(this);
    }

    /// <summary>
    /// Skips a leaver the list already Contains.
    /// </summary>
    new public void Add(StudentLeaver aStudent)
    {
      if (!this.Contains(aStudent)) 
      {
        base.Add(aStudent);
      }
    }

    /// <summary>
    /// Checks Contains against the summary itself, then stores a new StudentLeaver built from it.
    /// </summary>
    new public void Add(StudentSummary aStudent)
    {
      if (!this.Contains(aStudent))
      {
        base.Add(new StudentLeaver(aStudent));
      }
    }

    /// <summary>
    /// Appends copies of leavers whose ID is not already present, with their change flags cleared
    /// so they are not saved unless edited afterwards.
    /// </summary>
    public void AppendLeavers(StudentLeavers leavers)
    {
      bool exists;
      foreach (StudentLeaver newstd in leavers)
      {
        exists = false;
        foreach (object item in this)
        {
          // Matching is by person ID, so each incoming leaver costs one scan of this list. The
          // cast requires every stored item to be a StudentLeaver.
          int personid = ((StudentLeaver)item).ID;
          if (personid.Equals(newstd.ID))
          {
            exists = true;
            break;
          }
        }
        if (!exists)
        {
          StudentLeaver newstudentleaver = new StudentLeaver(newstd);
          newstudentleaver.ClearChangeFlags();
          base.Add(newstudentleaver);
        }
        exists = false;
      }
    }

    public new void Remove(StudentLeaver item)
    {
      base.Remove(item);
    }
    
    /// <summary>
    /// Only leavers whose Changed() is true are written to the save XML.
    /// </summary>
    public string GetSaveXMLContent()
    {
      DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

      foreach (StudentLeaver Leaver in this)
      {
        if (Leaver.Changed())
        {
          Leaver.GenerateLeaversXML(xmlParameter);
        }
      }
      return xmlParameter.XMLContent(StudentLeaver.GetSaveXMLColumnNames());
    }

    public string GetXMLContentToCreateApp()
    {
      DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

      foreach (StudentLeaver Leaver in this)
      {
        if (Leaver.DestinationAttribute.Value != null
          && Leaver.DestinationAttribute.Value.Code == "TT")
        {
          Leaver.GenerateLeaversXMLForApp(xmlParameter);
        }
      }
      return xmlParameter.XMLContent(StudentLeaver.GetXMLColumnNamesForCreatingApp());
    }

    /// <summary>
    /// Every leaver is validated even after one fails, so errors from all failing leavers are
    /// gathered. A null entry counts as valid.
    /// </summary>
    public bool Valid()
    {
      bool valid = true;
      ValidationErrors.Clear();
      foreach (StudentLeaver leaver in this)
      {
        bool thisOneValid = true;
        if (leaver != null)
        {
          thisOneValid = leaver.Valid();
        }
        if (!thisOneValid)
        {
          this.ValidationErrors += leaver.ValidationErrors;
        }
        if (!thisOneValid) valid = false;
      }
      return valid;
    }
  }
}
