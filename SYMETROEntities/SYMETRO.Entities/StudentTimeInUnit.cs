/*
 * Adds an editable time-in-unit number to a student summary, together with read-only name, date of
 * birth and row id columns. The row constructor fills the summary, binds its own columns, sets
 * labels and the range check, and then clears change flags. Changed and Valid also call
 * timeInUnit_ValidationDelegate directly, so its message reaches Errors even for objects built
 * without a row. Attributes returns the displayed columns in a fixed order for IGetAttributes.
 */
using System;
using System.Data;
using EntityDataSetMapper;

namespace SYMETRO.Entities
{
    public class StudentTimeInUnit : StudentSummary, IGetAttributes
    {
        private AttributesCollection m_Attributes;
        private ValidationErrors m_Errors = new ValidationErrors();

        private StringAttribute m_DateOfBirth = new StringAttribute(0);
        private IntegerAttribute m_TimeinUnit = new IntegerAttribute(0);
        private StringAttribute m_Name = new StringAttribute(0, 145, 0);
        private IntegerAttribute m_RowId = new IntegerAttribute(0);

        public static readonly string MSG_ERROR_NOT_VALID_TIMEINUNIT = "The permitted values are between 0 and 99 in increments of 1.";

        public StudentTimeInUnit()
        {
            m_Attributes = new AttributesCollection(this);
            setDescription();
        }

        public StudentTimeInUnit(DataRow row)
            : this()
        {
            base.Populate(row);

            SqlBinding.BindAttribute(row, "dob", m_DateOfBirth);
            SqlBinding.BindAttribute(row, "time_in_unit", m_TimeinUnit);
            SqlBinding.BindAttribute(row, "row_id", m_RowId);
            
            m_TimeinUnit.MinValue = 0;
            // Only this constructor attaches the check to the attribute. Changed and Valid call it
            // directly as well, so it also runs for objects built with the parameterless
            // constructor.
            m_TimeinUnit.ValidationDelegate = m_TimeinUnit.ValidationDelegate + new Valid(timeInUnit_ValidationDelegate);

            // Built once from the bound surname and forename, joined by a comma with no space,
            // such as "Smith,Ann". The Name property instead recomputes this from the base values
            // on every read.
            m_Name.Value = this.surname.Value + "," + this.forename.Value;
            setDescription();
            this.RegGroupAttribute.Description = "Reg";
            this.TimeInUnitAttribute.Description = "Time in Unit";
            // Set here as well as in the check itself, so the message is already in place before
            // any check has run.
            m_TimeinUnit.ValidationFailureDescription = MSG_ERROR_NOT_VALID_TIMEINUNIT;
            
            // Clears flags after all the setup above, so the loaded and set values count as the
            // baseline.
            ClearChangeFlags();
        }

        public StringAttribute DOBAttribute
        {
            get { return m_DateOfBirth; }
        }

        public IntegerAttribute TimeInUnitAttribute
        {
            get { return m_TimeinUnit; }
        }

        public StringAttribute NameAttribute
        {
            get { return m_Name; }
        }
        public IntegerAttribute RowIdAttribute
        {
            get { return m_RowId; }
        }

        public string DOB
        {
            get { return m_DateOfBirth.Value; }
        }

        public string Name
        {
            // Recomputed on every read, so it follows later changes to Surname or Forename, which
            // NameAttribute does not.
            get { return base.Surname + "," + base.Forename; }
        }
        
        public int TimeInUnit
        {
            get { return m_TimeinUnit.Value; }
            set { m_TimeinUnit.Value = value; }
        }

        public ValidationErrors Errors
        {
            get { return m_Errors; }
        }

        public int RowId
        {
            get { return this.m_RowId.Value; }
        }

        /// <summary>
        /// Clears the inherited flags first, then the time attribute's own flag.
        /// </summary>
        public override void ClearChangeFlags()
        {
            base.ClearChangeFlags();
            m_TimeinUnit.ClearChangeFlag();
        }

        public override void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }

        /// <summary>
        /// Runs the range check first, so an invalid value leaves its message in Errors before
        /// attribute changes are reported.
        /// </summary>
        public override bool Changed()
        {
            timeInUnit_ValidationDelegate();
            return AbstractAttribute.Changed(this);
        }

        /// <summary>
        /// Clears Errors, adds the range message if the check fails, and then lets the attribute
        /// rules add their own.
        /// </summary>
        public override bool Valid()
        {
            m_Errors.Clear();
            timeInUnit_ValidationDelegate();
            return AbstractAttribute.Valid(this, m_Errors);
        }

        /// <summary>
        /// Accepts values from 0 to 99. A value in range turns into a string with no ".", so ".0"
        /// is appended and the part after the point, 0, passes the multiple-of-5 test. For example,
        /// 42 becomes "42.0" and passes, while 100 or -1 fail at the range test.
        /// </summary>
        public bool timeInUnit_ValidationDelegate()
        {
            bool retVal = true;
            if (this.m_TimeinUnit.Value >= 0 && this.m_TimeinUnit.Value <= 99)
            {
                string strVal = string.Empty;

                strVal = this.m_TimeinUnit.Value.ToString();
                if (this.m_TimeinUnit.Value.ToString().Length < 5)
                {
                    if (strVal.IndexOf(".") < 0)
                        strVal += ".0";

                    if (Convert.ToInt32(strVal.Substring(strVal.IndexOf(".") + 1)) % 5 != 0)
                    {
                        retVal = false;
                    }
                }
                else
                {
                    retVal = false;
                }

            }
            else
            {
                retVal = false;
            }

            // On failure the list is cleared before the message is added, so at that point it
            // holds just this one error.
            if (!retVal)
            {
                this.m_Errors.Clear();
                this.m_TimeinUnit.ValidationFailureDescription = MSG_ERROR_NOT_VALID_TIMEINUNIT;
                this.m_Errors.Add(new ValidationError(MSG_ERROR_NOT_VALID_TIMEINUNIT, string.Empty, this)); return retVal;
            }

            return retVal;
        }

        // generates the xml member for the save store procedure
        public void GenerateSaveXML(DatabaseXMLParameter xmlParam)
        {
            // A null time produces no row at all.
            if (!m_TimeinUnit.IsNull)
            {
                // Two values, matching GetSaveColumnNames: the student ID and the time attribute.
                object[] param = new object[2];
                param[0] = this.ID;
                param[1] = this.m_TimeinUnit;

                xmlParam.AppendData(param);
            }
        }

        // returns an array of strings used by the xml in the GenerateSaveXML function
        public static string[] GetSaveColumnNames()
        {
            return new string[] { "person_id", "time_in_unit" };
        }

        /// <summary>
        /// Called from both constructors. Only the time in unit is left editable, and it is also
        /// required.
        /// </summary>
        private void setDescription()
        {
            NameAttribute.Description = "Name";
            DOBAttribute.Description = "Date of Birth";
            GenderAttribute.Description = "Gender";
            AdmissionNumberAttribute.Description = "AdNo.";
            YearGroupAttribute.Description = "Year";
            RowIdAttribute.Description = "RowId";

            NameAttribute.ReadOnly = true;
            DOBAttribute.ReadOnly = true;
            GenderAttribute.ReadOnly = true;
            AdmissionNumberAttribute.ReadOnly = true;
            YearGroupAttribute.ReadOnly = true;
            RegGroupAttribute.ReadOnly = true;
            TimeInUnitAttribute.ReadOnly = false;

            // Make the TimeInUnitAttribute a required field
            TimeInUnitAttribute.Required = true;
        }

        /// <summary>
        /// Returns the eight attributes in this fixed order, from name first to row id last.
        /// </summary>
        public AbstractAttribute[] Attributes()
        {
            AbstractAttribute[] retVal = { NameAttribute, DOBAttribute, GenderAttribute, AdmissionNumberAttribute, YearGroupAttribute, RegGroupAttribute, TimeInUnitAttribute, RowIdAttribute };
            return retVal;
        }
    }
}
