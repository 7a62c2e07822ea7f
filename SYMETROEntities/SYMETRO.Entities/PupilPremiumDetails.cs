using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;

using EntityDataSetMapper;

using SYMETRO.Entities.DataBinding;

using SYMETRO.Entities.SchoolManagement;

using SYMETRO.Entities.PersonManagement;

using SYMETRO.Entities.StudentManagement;

using SYMETRO.Entities.HealthManagement;

using SYMETRO.Entities.FinanceManagement;

using SYMETRO.Entities.StaffManagement;

using SYMETRO.Entities.EducationalProgram;
using SYMETRO.Entities.CourseFile;
using SYMETRO.Entities.ExamManagement;
using SYMETRO.Entities.LanguageManagement;

using SYMETRO.Entities.DocManagement;
using SYMETRO.Entities.SEN;
using SYMETRO.Entities.SafeWorkManagement;
using SYMETRO.Entities.CalendarManagement;
using SYMETRO.Entities.AssetManagement;
using SYMETRO.Entities.MusicManagement;
using SYMETRO.Entities.ProgressManagement;
using SYMETRO.Entities.SchemeManagement;
using SYMETRO.Entities.TTManagement;
using SYMETRO.Entities.ActiveManagement;
using SYMETRO.Entities.CareManagement;
using SYMETRO.Entities.OptionsManagement;
using SYMETRO.Entities.GroupManagement;
using SYMETRO.Entities.DinnerMoney;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for PupilPremiumDetails.
	/// </summary>

    public class PupilPremiumDetails : ListAttribute, IValidateable
    {
        /// <summary>
        /// List of PupilPremiumDetail entries. Deleted entries stay in the list, marked by Status,
        /// so they can be sent in the save XML.
        /// </summary>
        public ValidationErrors ValidationErrors = new ValidationErrors();

        #region initial setting
        /// <summary>
        /// Constructor. Default Constructor for PupilPremiumDetails.
        /// </summary>
        public PupilPremiumDetails()
            : base(InformationDomainEnum.NoDomain)
        {
        }

        /// <summary>
        /// Constructor. PupilPremiumdetails from a DataTable.
        /// </summary>
        public PupilPremiumDetails(DataTable dataTable)
            : base(InformationDomainEnum.NoDomain)
        {
            Populate(dataTable);
        }

        /// <summary>
        /// Constructor. PupilPremium from a PupilPremiumdetails entity.
        /// </summary>
        public PupilPremiumDetails(PupilPremiumDetails parentEntity)
            : base(InformationDomainEnum.NoDomain)
        {
            Assign(parentEntity);
        }

        public string GetSaveXML()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

            // Every entry is appended, including those with Status Deleted. The status_id column
            // tells the database what to do with each row.
            foreach (PupilPremiumDetail detail in Value)
            {
                detail.GetSaveXML(xmlParameter);
            }
            return xmlParameter.XMLContent(PupilPremiumDetail.XMLColumnNames());
        }

        public int IndexOf(PupilPremiumDetail instance)
        {
            int index = 0;
            foreach (PupilPremiumDetail el in Value)
            {
                // Find the Pupilpremiumdetail of a student that is not already marked for deletion
                // and that starts on the same date as the date passed.
                if (el.PersonID == instance.PersonID)
                    if (el.Status != StatusEnum.Deleted)
                        if (el.PPFYStartDate == instance.PPFYStartDate)
                        {
                            // A null premium type on the instance matches any type. When the
                            // instance has a type, each candidate's lookup is dereferenced for its
                            // ID, so candidates with the same person and start date need a lookup
                            // set.
                            if ((instance.PremiumTypeLookupAttribute.Value != null
                                && el.PremiumTypeLookupAttribute.Value.ID == instance.PremiumTypeLookupAttribute.Value.ID)
                                || instance.PremiumTypeLookupAttribute.Value == null)
                                return index;
                        }
                index ++;
            }
            return -1;
        }

        public PupilPremiumDetail ObjectAtIndex(int index)
        {
            return (PupilPremiumDetail)Value[index];
        }

        /// <summary>
        /// Clear the change flag.
        /// </summary>
        public void ClearChangeFlags()
        {
            ClearChangeFlag();

            foreach (PupilPremiumDetail pduEntity in Value)
            {
                pduEntity.ClearChangeFlags();
            }
        }

        /// <summary>
        /// Samples if any data has been changed.
        /// </summary>
        /// <returns>true if anything has been changed.</returns>
        public bool Changed()
        {
            bool Answer = false;

            // Per-entity checks run only when the list itself reports no change.
            Answer = Answer || isChanged();

            if (!Answer)
                foreach (PupilPremiumDetail pduEntity in Value)
                {
                    Answer = pduEntity.Changed() || Answer;
                }
            return Answer;
        }

        /// <summary>
        /// Check the entity to see if its data are valid.
        /// </summary>
        /// <returns>True if the data are valid, otherwise false.</returns>
        public override bool Valid()
        {
            bool answer = true;
            ValidationErrors.Clear();
            answer = answer && base.Valid();

            // Every detail is validated, so the errors added are its current ones.
            foreach (PupilPremiumDetail pduEntity in Value)
            {
                answer = pduEntity.Valid() && answer;
                ValidationErrors.Add(pduEntity.ValidationErrors);
            }

            return answer;
        }

        /// <summary>
        /// Undo all the changes in this entity.
        /// </summary>
        public override void UndoChanges()
        {
            base.UndoChanges();
            foreach (PupilPremiumDetail pduEntity in Value)
            {
                pduEntity.UndoChanges();
            }
        }

        /// <summary>
        /// Populates the attributers based on the input DataTable.
        /// </summary>
        /// <param name="dataTable">The DataTable.</param>
        public void Populate(DataTable dataTable)
        {
            populateData(dataTable);
            ClearChangeFlags();
        }

        /// <summary>
        /// Populates the attributers based on the input DataTable, in the maintain format.
        /// </summary>
        /// <param name="dataTable"></param>
        public void PopulateforMaintain(DataTable dataTable)
        {
            populateDataFormaintain(dataTable);
            ClearChangeFlags();
        }

        /// <summary>
        /// Populates the attributers based on the input DataTable.
        /// </summary>
        /// <param name="dataTable">The DataTable.</param>
        /// <param name="calculateProcess">If true, the change flags are kept for calculating the pupilpremium data.</param>
        public void Populate(DataTable dataTable, bool calculateProcess)
        {
            // The change flags are kept when calculateProcess is true, so the loaded rows count as
            // changes to be saved.
            populateData(dataTable, calculateProcess);
            if (!calculateProcess)
                ClearChangeFlags();
        }

        /// <summary>
        /// Populates the attributers based on the input DataTable.
        /// </summary>
        /// <param name="dataTable">The DataTable.</param>
        private void populateData(DataTable dataTable)
        {
            Value.Clear();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                Add(new PupilPremiumDetail(dataRow));
            }
        }

        /// <summary>
        /// Populates the attributers based on the input DataTable.MaintainFormat
        /// </summary>
        /// <param name="dataTable">The DataTable.</param>
        private void populateDataFormaintain(DataTable dataTable)
        {
            Value.Clear();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                Add(new PupilPremiumDetail(dataRow,true));
            }
        }
        /// <summary>
        /// Populates the attributers based on the input DataTable, which is used to calculate the pupilpremium data.
        /// </summary>
        /// <param name="dataTable">The DataTable.</param>
        /// <param name="calculateProcess">If true, the data is used to calculate the pupilpremium data.</param>
        private void populateData(DataTable dataTable, bool calculateProcess)
        {
            // Unlike the other loaders, this one does not clear the list first, so rows are
            // appended to any existing entries.
            foreach (DataRow dataRow in dataTable.Rows)
            {
                PupilPremiumDetail pduEntity = new PupilPremiumDetail();
                pduEntity.Populate(dataRow, calculateProcess);
                Add(pduEntity);
            }
        }

        /// <summary>
        /// Assign all of the Values from a parent entity
        /// </summary>
        /// <param name="parentEntity">The parent to clone from.</param>
        public virtual void Assign(PupilPremiumDetails parentEntity)
        {
            // Each entry is copied through the PupilPremiumDetail copy constructor rather than
            // shared with the parent.
            foreach (PupilPremiumDetail pde in parentEntity.Value)
                this.Value.Add(new PupilPremiumDetail(pde));
        }

        public void Add(PupilPremiumDetail instance)
        {
            Value.Add(instance);
        }

        public void Remove(PupilPremiumDetail instance)
        {
            Value.Remove(instance);
        }

        /// <summary>
        /// Get a single PupilPremiumDetails within a student given the student ID and pupil premium type
        /// </summary>
        /// <param name="studentId"></param>
        /// <param name="pupilPremiumTypeValue"></param>
        /// <returns></returns>
        public PupilPremiumDetail GetPupilPremiumDetailForStudentWithType(int studentId, string pupilPremiumTypeValue)
        {
            foreach (PupilPremiumDetail ppd in Value)
            {
                // Rows marked Deleted are skipped, and the first match in list order is returned.
                if (ppd.PersonID == studentId && ppd.PremiumTypeValue == pupilPremiumTypeValue && ppd.Status != StatusEnum.Deleted)
                    return ppd;
            }
            return null;
        }

        public PupilPremiumDetail GetPupilPremiumDetailForStudentWithType(int studentId, string pupilPremiumTypeValue, DateTime fyStartDate, DateTime fyEndDate)
        {
            foreach (PupilPremiumDetail ppd in Value)
            {
                if (ppd.PersonID == studentId && ppd.PremiumTypeValue == pupilPremiumTypeValue && ppd.PPFYStartDate == fyStartDate && ppd.PPFYEndDate == fyEndDate && ppd.Status != StatusEnum.Deleted)
                    return ppd;
            }
            return null;
        }
        #endregion

        protected override IList createEmptyList()
        {
            return new ArrayList();
        }
    }
}
