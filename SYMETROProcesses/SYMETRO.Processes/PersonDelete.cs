/*
 * Drives a bulk erase of student data by data domain. The constructor loads the domains and
 * academic years. The caller then sets SelectedAcademicYear and SelectedDomains, calls
 * LoadStudents to fill Students, marks entries Selected and calls Delete. Delete runs the erase
 * procedure asynchronously, sets Cache.GDPRStudentDeleteRunning while it runs and raises
 * DeleteFinished when it completes. The remaining methods count the current selection by flag and
 * build confirmation text for dialogs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.ComponentModel;
using SYMETRO.Entities;
using DatabaseCommandCreator;

namespace SYMETRO.Processes
{
  public struct DataDomain
  {
    public string Name;
    public string Title;
    public string Hoverhelp;

    /// <summary>
    /// Pipe-separated hoverhelp items each become an indented line, e.g. domain "Contact" with
    /// "Name|Address" gives "Contact Data includes the following:\r   Name\r   Address".
    /// </summary>
    public DataDomain(string domain, string hoverhelp)
    {
      Name = domain;
      Title = domain+" Data";
      // Format and set hoverhelp
      Hoverhelp = Title+" includes the following:\r   "+hoverhelp.Replace("|","\r   ");
    }
  }

  public sealed class DeletePersonRoleData : ProcessBase
  {
    private const string LOAD_DOMAIN_PROCEDURE = "symetro.gdpr_pix_load_student_domains";
    private const string LOAD_STUDENTS_PROCEDURE = "symetro.gdpr_pix_load_students";
    private const string DELETE_STUDENT_DATA_PROCEDURE = "symetro.gdpr_pix_bulk_delete_student";
    private const string LOAD_AGREEMENT_TEXT_PROCEDURE = "symetro.gdpr_pix_load_agreement_text";

    public delegate void DeleteFinishedCallback(RunWorkerCompletedEventArgs eventArgs);

    /// <summary>
    /// Raised when the bulk erase completes; the event args carry any error from the call.
    /// </summary>
    public event DeleteFinishedCallback DeleteFinished;

    /// <summary>
    /// The lists are created before LoadDomains because it clears and fills them, so constructing
    /// this class queries the database; SelectedDomains is left null and must be assigned before
    /// LoadStudents, Delete or the dialog text methods.
    /// </summary>
    public DeletePersonRoleData()
    {
      Domains = new List<DataDomain>();
      AcadYears = new List<PersonDeleteDomainAcad>();
      Students = new List<PersonDeleteDomainPerson>();
      LoadDomains();
    }

    public List<DataDomain> Domains { get; private set; }

    public List<PersonDeleteDomainPerson> Students { get; private set; }

    public List<PersonDeleteDomainAcad> AcadYears { get; private set; }

    public PersonDeleteDomainAcad SelectedAcademicYear { get; set; }

    public List<string> SelectedDomains { get; set; }

    #region Data Loading

    [DatabaseCommand(LOAD_DOMAIN_PROCEDURE)]
    public void LoadDomains()
    {
      // Load data from server
      IDbCommand command = base.createDatabaseCommandFromAttribute();
      command.CommandType = CommandType.StoredProcedure;
      DataSet ds = Cache.CurrentDatabase.RetrieveDataSet(command);

      // Convert raw data to formatted
      Domains.Clear();
      // The procedure returns two result sets: table 0 holds the domains with domain and hoverhelp
      // columns, and table 1 holds the academic years.
      foreach (DataRow r in ds.Tables[0].Rows)
      {
        Domains.Add(new DataDomain(r["domain"].ToString(), r["hoverhelp"].ToString()));
      }

      AcadYears.Clear();
      foreach (DataRow r in ds.Tables[1].Rows)
      {
        AcadYears.Add(new PersonDeleteDomainAcad(r));
      }
    }


    [DatabaseCommand(LOAD_STUDENTS_PROCEDURE)]
    public void LoadStudents(bool deleteStudentRecord = false)
    {
      // Without a year and at least one domain nothing is queried and Students keeps its previous
      // contents.
      if (SelectedAcademicYear != null && SelectedDomains.Count > 0)
      {
        // Load data from server
        IDbCommand command = base.createDatabaseCommandFromAttribute();
        command.CommandType = CommandType.StoredProcedure;
        // The cut-off is the day after the year's end, e.g. an end of 31 July 2020 sends 1 August
        // 2020, so someone leaving on the last day still counts as before it.
        DatabaseCommandCreator.addCommandParameter(command, "@left_before_date", SelectedAcademicYear.EventEnd.AddDays(1));
        DatabaseCommandCreator.addCommandParameter(command, "@delete_student_record", deleteStudentRecord);
        DatabaseCommandCreator.addCommandParameter(command, "@data_domain_xml", domainXmlParameter());
        // Allows up to 300 seconds for the query.
        command.CommandTimeout = 300;
        DataTable ds = Cache.CurrentDatabase.RetrieveDataTable(command);

        // Convert raw data to formatted
        Students.Clear();
        // Students is rebuilt from scratch, so any earlier selections are dropped.
        foreach (DataRow r in ds.Rows)
        {
          Students.Add(new PersonDeleteDomainPerson(r));
        }
      }
    }
    #endregion

    #region Agreement text

    [DatabaseCommand(LOAD_AGREEMENT_TEXT_PROCEDURE)]
    public string GetLegalDisclaimerText()
    {
      IDbCommand command = base.createDatabaseCommandFromAttribute();
      command.CommandType = CommandType.StoredProcedure;
      DataTable dt = Cache.CurrentDatabase.RetrieveDataTable(command);

      // Returns the first column of the first row as the agreement text.
      return dt.Rows[0][0].ToString();
    }

    #endregion

    #region Data Deleting

    [DatabaseCommand(DELETE_STUDENT_DATA_PROCEDURE)]
    public void Delete(bool deleteStudentRecord = false)
    {
      // Does nothing unless a year, at least one domain and at least one selected student are
      // present; no error is raised otherwise.
      if (SelectedAcademicYear != null && SelectedDomains.Count > 0 && AnyStudentSelected())
      {
        // The flag is set before the call and cleared in the completion callback; StopRunningJob
        // in GdprDeleteProcess reads it to decide whether to keep its CurrentJob.
        Cache.GDPRStudentDeleteRunning = true;
        IDbCommand command = base.createDatabaseCommandFromAttribute();
        command.CommandType = CommandType.StoredProcedure;
        // Academic year as start year and two-digit next year, e.g. a year starting 2019 gives
        // "2019/20", 2008 gives "2008/09" and 2099 gives "2099/00".
        DatabaseCommandCreator.addCommandParameter(command, "@academic_year", string.Format("{0}/{1:00}", SelectedAcademicYear.EventStart.Year, (SelectedAcademicYear.EventStart.Year + 1) % 100));
        // Only the IDs of selected students are sent.
        DatabaseCommandCreator.addCommandParameter(command, "@student_xml", studentXmlParameter());
        DatabaseCommandCreator.addCommandParameter(command, "@data_domain_xml", domainXmlParameter());
        DatabaseCommandCreator.addCommandParameter(command, "@user_id", Cache.CurrentUser.UserID);
        DatabaseCommandCreator.addCommandParameter(command, "@delete_student_record", deleteStudentRecord);
        // call stored procedure async, clear the running flag when done and pass the outcome on
        Cache.CurrentDatabase.ExecuteNoResultAsync(command, (eventArgs) =>
        {
          // The flag is cleared before handlers run, so they see the delete as finished; copying
          // the event to a local keeps the null check and the call on the same delegate.
          Cache.GDPRStudentDeleteRunning = false;
          var handler = DeleteFinished;
          if (handler != null)
            handler(eventArgs);
          return;
        }, 60 * 60 * 24 /*1 day timeout*/);
      }
    }


    #endregion

    /// <summary>
    /// Unselected everything in the Students list.
    /// </summary>
    public void ClearSelectedStudents()
    {
      Students.ForEach((s) =>
      {
        s.Selected = false;
      });
    }

    #region Information for dialogs

    /// <summary>
    /// Counts the selection in one pass; SelectedAcademicYear must be set because its Description
    /// goes into the text.
    /// </summary>
    public string GetDeleteConfirmationText(bool deleteRecord)
    {
      var selected = 0;
      var everInCare = 0;
      var everSen = 0;
      var owing = 0;

      Students.ForEach((s) =>
      {
        if (s.Selected)
        {
          selected++;

          // The flags are strings and count only when they equal "Yes" exactly.
          if (s.EverSEN == "Yes")
            everSen++;

          if (s.EverInCare == "Yes")
            everInCare++;

          if (s.OutstandingFees == "Yes")
            owing++;
        }
      });

      // The plural "s" is added only above one, e.g. 3 selected with a "Pupil" label gives "3
      // pupils" and 1 gives "1 pupil".
      var studentLabel = String.Format("{0} {1}{2}", selected, Cache.UserInterfaceLabel("Student").ToLower(), selected > 1 ? "s" : "");
      var sb = new StringBuilder();

      sb.AppendFormat("You are about to permanently delete data for {0} who left within or before {1}", studentLabel, this.SelectedAcademicYear.Description);
      sb.Append("\r\n\r\n");
      // A full record delete replaces the list of domains with a message saying all data goes.
      if (deleteRecord)
      {
        sb.Append("All data will be removed. (Note: Personal data will be retained for any " + Cache.UserInterfaceLabel("Student").ToLower() + " also recorded as an Employee, Contact, Enquirer, Agent and / or Bill Payer)");
      }
      else
      {
        sb.AppendFormat("All data from the following areas will be deleted: {0}.", getSelectedDomainList());
      }

      // E.g. 2 SEN and 1 in care gives "WARNING: This includes 2 'Ever SEN' and 1 'Ever in Care'";
      // with one kind only, the " and " is left out.
      if ((everInCare + everSen) > 0)
      {
        sb.Append("\r\n\r\n");
        sb.Append("WARNING: This includes ");
        if (everSen > 0)
        {
          sb.AppendFormat("{0} 'Ever SEN'", everSen);
          if (everInCare > 0)
            sb.Append(" and ");
        }
        if (everInCare > 0)
        {
          sb.AppendFormat("{0} 'Ever in Care'", everInCare);
        }
      }

      // Students with outstanding fees get a separate note saying their billing data is kept.
      if (owing > 0)
      {
        var billLabel = String.Format("{0} {1}{2}", owing, Cache.UserInterfaceLabel("Student").ToLower(), owing > 1 ? "s" : "");
        var owingString = owing > 1 ? "outstanding balances" : "an outstanding balance";
        sb.Append("\r\n\r\n");
        sb.AppendFormat("ATTENTION: 'Fees Billing' data for {0} will not be removed as they have {1}", billLabel, owingString);
      }
      return sb.ToString();
    }

    public bool AnyStudentSelected()
    {
      // Find returns null when no student is selected.
      if (Students.Find((s) => { return s.Selected; }) != null)
        return true;
      else
        return false;
    }

    /// <summary>
    /// These counters repeat the selection checks as separate passes over Students for use by
    /// dialogs.
    /// </summary>
    public int SelectedStudentCount()
    {
      var i = 0;
      foreach (var p in Students)
      {
        if (p.Selected)
          i++;
      }
      return i;
    }

    public int SelectedStudentWithDinnerMoneyCount()
    {
      var i = 0;
      foreach (var p in Students)
      {
        if (p.Selected && p.EverDinnerMoney == "Yes")
          i++;
      }
      return i;
    }

    public int SelectedStudentsWithEverIncareCount()
    {
      var i = 0;
      foreach (var p in Students)
      {
        if (p.Selected && p.EverInCare == "Yes")
          i++;
      }
      return i;
    }

    public int SelectedStudentWithEverSENCount()
    {
      var i = 0;
      foreach (var p in Students)
      {
        if (p.Selected && p.EverSEN == "Yes")
          i++;
      }
      return i;
    }

    public int SelectedStudentWithOutstandingFeesCount()
    {
      var i = 0;
      foreach (var p in Students)
      {
        if (p.Selected && p.OutstandingFees == "Yes")
          i++;
      }
      return i;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Joins domains with ", " and trims the trailing separator, e.g. Contact and Medical give
    /// "Contact, Medical"; an empty list gives "".
    /// </summary>
    private string getSelectedDomainList()
    {
      var s = "";
      SelectedDomains.ForEach((d) =>
      {
        s += d + ", ";
      });

      if (s.Length > 2)
        s = s.Substring(0, s.Length - 2);

      return s;
    }

    /// <summary>
    /// Each selected domain is appended, and "domain" is passed as the name for those values in the
    /// XML.
    /// </summary>
    private string domainXmlParameter()
    {
      var xml = new DatabaseXMLParameter();

      SelectedDomains.ForEach((d) =>
      {
        xml.AppendData(d);
      });

      return xml.XMLContent(new string[] { "domain" });
    }


    /// <summary>
    /// Appends the ID of each selected student, with "person_id" as the name for those values.
    /// </summary>
    private string studentXmlParameter()
    {
      var xml = new DatabaseXMLParameter();
      Students.ForEach((s) =>
      {
        if (s.Selected)
          xml.AppendData(s.ID);
      });

      return xml.XMLContent(new string[] { "person_id" });
    }

    #endregion
  }
}
