/*
 * Models one exceptional teaching arrangement: an ID, a required start date, an end date, a
 * description, and a status telling the save what to do with the row. Values come from a DataRow
 * through Populate or are copied in with CopyFrom or DeepCopyExceptionalTeachingArrangement. As a
 * side effect, Changed keeps the status in step with attribute edits, and ClearChangeFlags resets
 * it to Unchanged. GenerateSaveXML writes the four attributes followed by the status number.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
    public class StudentExceptionalTeachingArrangement : IValidateable
    {
        public IntegerAttribute ExpTechIdAttribute
        {
            get
            {
                return this.expTechId;
            }
        }

        public DateAttribute ExpTechStartDateAttribute
        {
            get
            {
                return this.expTechStartDate;
            }
        }

        public DateAttribute ExpTechEndDateAttribute
        {
            get
            {
                return this.expTechEndDate;
            }
        }

        public StringAttribute DescriptionAttribute
        {
            get
            {
                return this.description;
            }
        }

        public EnumExpTechStatus StatusAttribute
        {
            get
            {
                return this.status;
            }
        }

        public int ExpTechId
        {
            get { return this.expTechId.Value; }
            set { this.expTechId.Value = value; }
        }
        public DateTime ExpTechStartDate
        {
            get { return this.expTechStartDate.Value; }
            set { this.expTechStartDate.Value = value; }
        }
        public DateTime ExpTechEndDate
        {
            get { return this.expTechEndDate.Value; }
            set { this.expTechEndDate.Value = value; }
        }
        public string Description
        {
            get { return this.description.Value; }
            set { this.description.Value = value; }
        }
        public EnumExpTechStatus Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// Sent as its number by GenerateSaveXML: Unchanged -1, Updated 0, New 1, Deleted 2.
        /// Changed moves between Unchanged and Updated by itself. New and Deleted only change when
        /// set directly or cleared by ClearChangeFlags.
        /// </summary>
        public enum EnumExpTechStatus
        {
            Unchanged = -1,
            Updated = 0,
            New = 1,
            Deleted = 2,
        }
        protected IntegerAttribute expTechId = new IntegerAttribute(InformationDomainEnum.Student);
        private DateAttribute expTechStartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Student);
        private DateAttribute expTechEndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Student);
        public StringAttribute description = new StringAttribute(0, 100, InformationDomainEnum.Student);
        public EnumExpTechStatus status = EnumExpTechStatus.Unchanged;

        /// <summary>
        /// Both constructors mark the start date required; the field initializer does not.
        /// </summary>
        public StudentExceptionalTeachingArrangement()
        {
            this.expTechStartDate.Required = true;
        }

        public StudentExceptionalTeachingArrangement(DataRow dataRow)
        {
            this.expTechStartDate.Required = true;
            Populate(dataRow);
        }

        private void Populate(DataRow dataRow)
        {
            SqlBinding.BindAttribute(dataRow, "stud_eta_id", expTechId);
            SqlBinding.BindAttribute(dataRow, "start_date", expTechStartDate);
            SqlBinding.BindAttribute(dataRow, "end_date", expTechEndDate);
            SqlBinding.BindAttribute(dataRow, "description", description);
        }

        /// <summary>
        /// Appends five values, ending with the status cast to int, in the order of the column list
        /// the collection passes to XMLContent.
        /// </summary>
        public void GenerateSaveXML(DatabaseXMLParameter xmlParam)
        {
            xmlParam.AppendData(this.expTechId,
                this.expTechStartDate,
                this.expTechEndDate,
                this.description,
                (int)this.status);
        }

        /// <summary>
        /// Lists four names without status. The collection's XML method uses its own five-name list
        /// that includes status instead of this one.
        /// </summary>
        public static String[] GetSaveColumnNames()
        {
            return new String[] {
                "stud_eta_id",
                "start_date",
                "end_date",
                "description"
                };
        }

        /// <summary>
        /// Writes into this object's existing attributes instead of replacing them, so references
        /// held elsewhere see the new values. IsNull is set after each Value, so the final null
        /// state is the source's whatever the Value setter does. Status is not copied.
        /// </summary>
        public void CopyFrom(StudentExceptionalTeachingArrangement other)
        {
            this.ExpTechIdAttribute.Value = other.ExpTechIdAttribute.Value;
            this.ExpTechIdAttribute.IsNull = other.ExpTechIdAttribute.IsNull;
            this.ExpTechStartDateAttribute.Value = other.ExpTechStartDateAttribute.Value;
            this.ExpTechStartDateAttribute.IsNull = other.ExpTechStartDateAttribute.IsNull;
            this.ExpTechEndDateAttribute.Value = other.ExpTechEndDateAttribute.Value;
            this.ExpTechEndDateAttribute.IsNull = other.ExpTechEndDateAttribute.IsNull;
            this.DescriptionAttribute.Value = other.DescriptionAttribute.Value;
            this.DescriptionAttribute.IsNull = other.DescriptionAttribute.IsNull;
        }

        /// <summary>
        /// expTechId is shared with the source, not copied, so setting the id on either object
        /// changes both. Status is not copied, and the copy starts Unchanged.
        /// </summary>
        public StudentExceptionalTeachingArrangement DeepCopyExceptionalTeachingArrangement()
        {
            StudentExceptionalTeachingArrangement copiedStudExceptTecArrgmnt = new StudentExceptionalTeachingArrangement();
            copiedStudExceptTecArrgmnt.expTechId = this.expTechId;
            copiedStudExceptTecArrgmnt.expTechStartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, this.expTechStartDate.InformationDomain);
            // Required is set on the new start date because the one the constructor marked has
            // just been replaced.
            copiedStudExceptTecArrgmnt.expTechStartDate.Required = true;
            copiedStudExceptTecArrgmnt.expTechStartDate.Assign(this.expTechStartDate);
            copiedStudExceptTecArrgmnt.expTechStartDate.IsNull = this.expTechStartDate.IsNull;
            copiedStudExceptTecArrgmnt.expTechEndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, this.expTechEndDate.InformationDomain);
            copiedStudExceptTecArrgmnt.expTechEndDate.Assign(this.expTechEndDate);
            copiedStudExceptTecArrgmnt.expTechEndDate.IsNull = this.expTechEndDate.IsNull;
            copiedStudExceptTecArrgmnt.description = new StringAttribute(0, 100, this.description.InformationDomain);
            copiedStudExceptTecArrgmnt.description.Assign(this.description);

            return copiedStudExceptTecArrgmnt;
        }

        /// <summary>
        /// Also resets status to Unchanged, so an arrangement marked New or Deleted loses that mark
        /// once its flags are cleared.
        /// </summary>
        public void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
            this.status = EnumExpTechStatus.Unchanged;
        }
        /// <summary>
        /// Unlike the placement class, this fills no ValidationErrors list.
        /// </summary>
        public bool Valid()
        {
            return AbstractAttribute.Valid(this);
        }

        /// <summary>
        /// Reconciles status with the attributes before answering. An attribute change turns
        /// Unchanged into Updated, and no change turns Updated back to Unchanged, while New and
        /// Deleted are left alone. For example, a loaded row becomes Updated on the first call
        /// after an edit, and a New row reports true even with no edits.
        /// </summary>
        public bool Changed()
        {
            bool isStatusChanged = false;
            if (AbstractAttribute.Changed(this))
            {
                if (status == EnumExpTechStatus.Unchanged)
                    status = EnumExpTechStatus.Updated;
            }
            else if (!AbstractAttribute.Changed(this) && status == EnumExpTechStatus.Updated)
            {
                status = EnumExpTechStatus.Unchanged;
            }

            if (status != EnumExpTechStatus.Unchanged)
            {
                isStatusChanged = true;
            }

            return AbstractAttribute.Changed(this) || isStatusChanged;
        }
    }
}
