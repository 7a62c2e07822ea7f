/*
 * Tracks a GDPR delete job held in the database through stored procedures, keeping the latest copy
 * in CurrentJob. GetRunningJob replaces CurrentJob with whatever the running-job procedure
 * returns. UpdateCurrentJob refreshes progress fields on the object already held, or falls back to
 * GetRunningJob when none is held. StopRunningJob asks the database to stop the running job and
 * then clears CurrentJob, but not while Cache.GDPRStudentDeleteRunning is set by a bulk student
 * delete.
 */
using System.Data;
using DatabaseCommandCreator;
using SYMETRO.Entities;

namespace SYMETRO.Processes
{
  public class GdprDeleteProcess : ProcessBase
  {
    public GdprDeleteJob CurrentJob { get; set; }

    [DatabaseCommand("symetro.gdpr_pix_job_control_get_running_job")]
    public GdprDeleteJob GetRunningJob()
    {
      var command = base.createDatabaseCommandFromAttribute();
      command.CommandType = CommandType.StoredProcedure;
      var ds = Cache.CurrentDatabase.RetrieveDataTable(command);
      // A null table and an empty one both clear CurrentJob, so callers get null when nothing is
      // running; only the first row is read.
      if (ds != null && ds.Rows.Count > 0)
        this.CurrentJob = new GdprDeleteJob(ds.Rows[0]);
      else
        this.CurrentJob = null;
      return CurrentJob;
    } 

    [DatabaseCommand("symetro.gdpr_pix_job_control_get_job")]
    public GdprDeleteJob UpdateCurrentJob()
    {
      if (this.CurrentJob == null)
      {
        // With no job held yet this looks up the running one instead, which can still leave
        // CurrentJob null.
        this.CurrentJob = this.GetRunningJob();
      }
      else
      {
        var command = base.createDatabaseCommandFromAttribute();
        command.CommandType = CommandType.StoredProcedure;
        DatabaseCommandCreator.addCommandParameter(command, "@job_id", this.CurrentJob.Id);

        var ds = Cache.CurrentDatabase.RetrieveDataTable(command);

        // Only progress fields are copied onto the existing object, so its Id and any references
        // held elsewhere stay valid; with no row back, CurrentJob keeps its old values.
        if (ds.Rows.Count > 0)
        {
          var updated = new GdprDeleteJob(ds.Rows[0]);
          this.CurrentJob.DateFinished = updated.DateFinished;
          this.CurrentJob.Status = updated.Status;
          this.CurrentJob.PersonCount = updated.PersonCount;
          this.CurrentJob.PersonTotal = updated.PersonTotal;
          this.CurrentJob.ErrorMessage = updated.ErrorMessage;
        }
      }      
      return CurrentJob;
    }

    [DatabaseCommand("symetro.gdpr_pix_job_control_stop_running_job")]
    public void StopRunningJob(bool force = false, bool failed = false)
    {
      // The job to stop is looked up afresh, which also overwrites CurrentJob before the stop
      // call.
      var job = GetRunningJob();
      if (job != null)
      {
        var command = base.createDatabaseCommandFromAttribute();
        command.CommandType = CommandType.StoredProcedure;
        DatabaseCommandCreator.addCommandParameter(command, "@jobid", job.Id);
        Cache.CurrentDatabase.ExecuteNoResult(command);
      }
      
      // Check if student delete is running, only allow a reset if not
      if(!Cache.GDPRStudentDeleteRunning)
        this.CurrentJob = null;
    }
  }
}
