/*
 * Binds one deletion job row into attributes: job id, user id, user name, start and finish times,
 * status text, person count and total, and error message. Id, user id, user name and start time
 * are read-only after construction. The finish time, status, counts and error message can be
 * reassigned through their properties.
 */
#region Using directives

using System;
using System.Data;


#endregion

namespace SYMETRO.Entities {

	public class GdprDeleteJob {

        /// <summary>
        /// Both ids are bounded from 0 to Int32.MaxValue; the remaining attributes have no declared
        /// range.
        /// </summary>
        private IntegerAttribute id = new IntegerAttribute(0, Int32.MaxValue, InformationDomainEnum.Default);
        private IntegerAttribute userid = new IntegerAttribute(0, Int32.MaxValue, InformationDomainEnum.Default);
        private StringAttribute usersName = new StringAttribute(InformationDomainEnum.Default);
        private DateTimeAttribute dateStarted = new DateTimeAttribute(InformationDomainEnum.Default);
        private DateTimeAttribute dateFinished = new DateTimeAttribute(InformationDomainEnum.Default);
        private StringAttribute status = new StringAttribute(InformationDomainEnum.Default);
        private IntegerAttribute personCount = new IntegerAttribute(InformationDomainEnum.Default);
        private IntegerAttribute personTotal = new IntegerAttribute(InformationDomainEnum.Default);
        private StringAttribute errorMessage = new StringAttribute(InformationDomainEnum.Default);


        public int Id {
            get { return id.Value; }
        }
        public int Userid {
            get { return userid.Value; }
        }
        public string UsersName {
            get { return usersName.Value; }
        }
        public DateTime DateStarted {
            get { return dateStarted.Value; }
        }
        public DateTime DateFinished {
            get { return dateFinished.Value; }
            set { dateFinished.Value = value; }
        }
        public string Status {
            get { return status.Value; }
            set { status.Value = value; }
        }
        public int PersonCount {
            get { return personCount.Value; }
            set { personCount.Value = value; }
        }
        public int PersonTotal {
            get { return personTotal.Value; }
            set { personTotal.Value = value; }
        } 
        public string ErrorMessage {
            get { return errorMessage.Value; }
            set { errorMessage.Value = value; }
        }

        /// <summary>
        /// Each attribute is bound from the named column. The names must match the source columns
        /// exactly as written.
        /// </summary>
        public GdprDeleteJob(DataRow dataRow) {
            SqlBinding.BindAttribute(dataRow, "gdpr_job_id", id);
            SqlBinding.BindAttribute(dataRow, "user_id", userid);
            SqlBinding.BindAttribute(dataRow, "users_name", usersName);
            SqlBinding.BindAttribute(dataRow, "date_started", dateStarted);
            SqlBinding.BindAttribute(dataRow, "date_finished", dateFinished);
            SqlBinding.BindAttribute(dataRow, "job_status", status);
            SqlBinding.BindAttribute(dataRow, "person_count", personCount);
            SqlBinding.BindAttribute(dataRow, "person_total", personTotal);
            SqlBinding.BindAttribute(dataRow, "error_message", errorMessage);
        }
    }
}
