/*
 * Holds a student's concession details loaded from a data set: a person summary and default start
 * date from the first row of table 0, linked concessions from table 1, and linked fees and
 * transports from table 2 when that table exists. Change clearing, undo, change detection and
 * validation are passed on to whichever of the three parts are not null. Built with the
 * parameterless constructor, only the empty fees-and-transports list exists until Load runs.
 */
using System;
using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	public class StudentConcession
	{
    /// <summary>
    /// Positions of the tables inside the data set given to Load.
    /// </summary>
    private const int TABLE_STUDENT = 0;
    private const int TABLE_CONCESSION = 1;
    private const int TABLE_TRANSPORT = 2;

    public DateAttribute DefaultStartDateAttribute
    {
      get { return defaultStartDate; }
    }
    public DateTime DefaultStartDate
    {
      get { return defaultStartDate.Value; }
    }

    protected PersonSummary personSummary;
    protected LinkedConcessions linkedConcessions;
    /// <summary>
    /// Starts as an empty list so it stays non-null when Load gets a data set with only two tables.
    /// </summary>
    protected LinkedFeesTransports linkedFeesTransports = new LinkedFeesTransports();
    protected DateAttribute defaultStartDate = new DateAttribute(InformationDomainEnum.idStudentConcessionWrite);

		public StudentConcession( )
		{
		}
    public StudentConcession(DataSet dataSet)
    {
      Load(dataSet);
    }

    public PersonSummary PersonSummary
    {
      get { return personSummary; }
      set { personSummary = value; }
    }

    public LinkedConcessions LinkedConcessions
    {
      get { return linkedConcessions; }
      set { linkedConcessions = value; }
    }

    public LinkedFeesTransports LinkedFeesTransports
    {
      get { return linkedFeesTransports; }
      set { linkedFeesTransports = value; }
    }

    public void ClearChangeFlags()
    {
      if (personSummary != null)
      {
        personSummary.ClearChangeFlags();
      }
      if (linkedConcessions != null)
      {
        linkedConcessions.ClearChangeFlags();
      }
      if (linkedFeesTransports != null)
      {
        linkedFeesTransports.ClearChangeFlags();
      }
    }

    public void UndoChanges()
    {
      if (personSummary != null)
      {
        personSummary.UndoChanges();
      }
      if (linkedConcessions != null)
      {
        linkedConcessions.UndoChanges();
      }
      if (linkedFeesTransports != null)
      {
        linkedFeesTransports.UndoChanges();
      }
    }

    public bool Changed()
    {
      bool _bChanged = false;

      if (personSummary != null)
      {
        // Short-circuit OR: once a part reports a change, later parts' Changed is not called.
        _bChanged = _bChanged || personSummary.Changed();
      }
      if (linkedConcessions != null)
      {
        _bChanged = _bChanged || linkedConcessions.Changed();
      }
      if (linkedFeesTransports != null)
      {
        _bChanged = _bChanged || linkedFeesTransports.Changed();
      }

      return _bChanged;
    }

    public bool Valid()
    {
      bool _bSuccess = true;

      if (personSummary != null)
      {
        // Valid is called before the && so every non-null part is validated, even after an earlier
        // part fails.
        _bSuccess = personSummary.Valid() && _bSuccess;
      }
      if (linkedConcessions != null)
      {
        _bSuccess = linkedConcessions.Valid() && _bSuccess;
      }
      if (linkedFeesTransports != null)
      {
        _bSuccess = linkedFeesTransports.Valid() && _bSuccess;
      }

      return _bSuccess;
    }

    public void Load(DataSet dataSet)
    {
      // Only the first row of the student table is read; an empty table throws here.
      DataRow row = dataSet.Tables[TABLE_STUDENT].Rows[0];
      personSummary = new PersonSummary(row);
      SqlBinding.BindAttribute(row, "default_start_date", defaultStartDate);

      linkedConcessions = new LinkedConcessions(dataSet.Tables[TABLE_CONCESSION]);

      // The third table is optional; without it the existing fees-and-transports list is kept.
      if(dataSet.Tables.Count>TABLE_TRANSPORT)
        linkedFeesTransports = new LinkedFeesTransports(dataSet.Tables[TABLE_TRANSPORT]);

      // Clears flags so the freshly loaded values do not count as edits.
      ClearChangeFlags();
    }
	}
}
