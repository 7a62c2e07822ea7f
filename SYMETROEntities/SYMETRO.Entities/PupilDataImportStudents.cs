/*
 * Holds the pupils read from an import plus flags saying which identifying columns are shown, and
 * uses those flags to find an existing pupil matching a new one. Populate appends one student per
 * data row, GetIndex returns the list position of the first match or -1, and GetImportXMLContent
 * serialises every student with column names picked by IsSurnameForename.
 */
using System;
using System.Collections.Generic;
using SYMETRO.EntityCommon;
using SYMETRO.AttributeCommon;
using System.Data;
using System.Data.SqlClient;


namespace SYMETRO.Entities
{
    [DataDictionaryAttribute("")]
    public class PupilDataImportStudents : ListAttribute<PupilDataImportStudent>
    {

        /// <summary>
        /// Chooses the name order of the combined name column; it sets the XML column name.
        /// </summary>
        private bool isSurnameForename = false;
        /// <summary>
        /// The display flags are read only by the phone and email branch of GetIndex, where they
        /// choose which fields decide a match.
        /// </summary>
        [DataDictionaryAttribute("")]
        BoolAttribute displayUPN = new BoolAttribute(InformationDomainEnum.itNone);
        [DataDictionaryAttribute("")]
        BoolAttribute displaySurname = new BoolAttribute(InformationDomainEnum.itNone);
        [DataDictionaryAttribute("")]
        BoolAttribute displayForename = new BoolAttribute(InformationDomainEnum.itNone);
        [DataDictionaryAttribute("")]
        BoolAttribute displaySurnameForename = new BoolAttribute(InformationDomainEnum.itNone);
        [DataDictionaryAttribute("")]
        BoolAttribute displayAdNo = new BoolAttribute(InformationDomainEnum.itNone);
        [DataDictionaryAttribute("")]
        BoolAttribute displayDOB = new BoolAttribute(InformationDomainEnum.itNone);
        [DataDictionaryAttribute("")]
        BoolAttribute displayGender = new BoolAttribute(InformationDomainEnum.itNone);


        #region constructor
        public PupilDataImportStudents() : base(InformationDomainEnum.itNone) { }
        #endregion

        #region Properties
        public bool IsSurnameForename
        {
            get { return isSurnameForename; }
            set { isSurnameForename = value; }
        }
        public bool DisplayUPN
        {
            get { return displayUPN.Value; }
            set { displayUPN.Value = value; }
        }
        public bool DisplaySurname
        {
            get { return displaySurname.Value; }
            set { displaySurname.Value = value; }
        }
        public bool DisplayForename
        {
            get { return displayForename.Value; }
            set { displayForename.Value = value; }
        }
        public bool DisplaySurnameForename  
        { 
            get { return displaySurnameForename.Value; } 
            set { displaySurnameForename.Value = value; }
        }
        public bool DisplayAdNo  
        {
            get { return displayAdNo.Value; }
            set { displayAdNo.Value = value; }
        }
        public bool DisplayDOB   
        {
            get { return displayDOB.Value; } 
            set { displayDOB.Value = value; }
        }
        public bool DisplayGender  
        {
            get { return displayGender.Value; } 
            set { displayGender.Value = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Appends without clearing, so calling it twice keeps the earlier rows.
        /// </summary>
        public void Populate(DataRowCollection dataRows, DataColumnCollection columns, PupilDataImportType importtype)
        {
            foreach (DataRow row in dataRows)
            {
                AddItem (new PupilDataImportStudent(row, columns, importtype));
            }
        }

        public void AddItem(PupilDataImportStudent instance)
        {
            List.Add(instance);
        }

        /// <summary>
        /// Text comparisons lower-case both sides, so "upn1" matches "UPN1", and each field is
        /// compared as a whole string. An import type other than UCAS or phone and email always
        /// gives -1.
        /// </summary>
        public int GetIndex(PupilDataImportStudent instance, PupilDataImportType fileType)
        {
            // For UCAS pupil data import comparison
            if (fileType == PupilDataImportType.UCAS)
            {
                // Because && binds tighter than ||, this rejects the instance when all three name
                // fields are empty, or its date of birth is null, or its gender is empty; a UCAS
                // match always needs date of birth and gender.
                if ((String.IsNullOrEmpty(instance.Surname)) && (String.IsNullOrEmpty(instance.Forename)) && (String.IsNullOrEmpty(instance.SurnameForename)) ||
                    instance.DOBAttribute.IsNull || String.IsNullOrEmpty(instance.Gender))
                {
                    return -1;
                }  

                foreach (PupilDataImportStudent item in List)
                {
                    // Within one pass each item is tried first by separate forename and surname,
                    // then by the combined name, and the first item that fits either way wins.
                    if (!(String.IsNullOrEmpty(instance.Surname)) && !(String.IsNullOrEmpty(instance.Forename)))
                    {
                        if (item.Forename.ToLower() == instance.Forename.ToLower() &&
                        item.Surname.ToLower() == instance.Surname.ToLower() &&
                        item.Gender.ToLower() == instance.Gender.ToLower() &&
                        item.DOB == instance.DOB)
                        {
                            return List.IndexOf(item);
                        }
                    }
                    if (!(String.IsNullOrEmpty(instance.SurnameForename)))
                    {
                        if (item.SurnameForename.ToLower() == instance.SurnameForename.ToLower() &&                        
                        item.Gender.ToLower() == instance.Gender.ToLower() &&
                        item.DOB == instance.DOB)
                        {
                            return List.IndexOf(item);
                        }
                    }
                }
            }

            // For Phone & Email data import comparison
            if (fileType == PupilDataImportType.PhoneEmail)
            {
                // When UPN is shown only UPN decides: with no UPN match the admission number and
                // name blocks below are skipped, since both require UPN to be hidden, and the
                // method returns -1.
                if (displayUPN.Value == true)
                {
                    foreach (PupilDataImportStudent item in List)
                    {
                        if (!(String.IsNullOrEmpty(instance.UPNFromFile)))
                        {
                            if (item.UPNFromFile.ToLower() == instance.UPNFromFile.ToLower())
                            {
                                return List.IndexOf(item);
                            }
                        }
                    }
                }

                // Admission number is tried only when UPN is hidden; a match here returns before
                // the name display check.
                if (displayAdNo.Value == true && displayUPN.Value == false)
                {
                    foreach (PupilDataImportStudent item in List)
                    {
                        if (!(String.IsNullOrEmpty(instance.AdmissionNo)))
                        {
                            if (item.AdmissionNo.ToLower() == instance.AdmissionNo.ToLower())
                            {
                                return List.IndexOf(item);
                            }
                        }
                    }
                }

                // Without either the combined name or both separate names shown, names cannot
                // identify a pupil, so the search ends; for example surname shown, forename hidden
                // and combined name hidden gives -1.
                if (displaySurnameForename.Value == false && (displayForename.Value == false || displaySurname.Value == false))
                {
                    return -1;
                }

                // Names decide only when both UPN and admission number are hidden; with admission
                // number shown and unmatched, this block is skipped and the method returns -1.
                if (displayUPN.Value == false && displayAdNo.Value == false)
                {
                    foreach (PupilDataImportStudent item in List)
                    {
                        if (!(String.IsNullOrEmpty(instance.SurnameForename)))
                        {
                            if (item.SurnameForename.ToLower() == instance.SurnameForename.ToLower())
                            {
                                return List.IndexOf(item);
                            }
                        }
                        if (!(String.IsNullOrEmpty(instance.Surname)) && !(String.IsNullOrEmpty(instance.Forename)))
                        {
                            if (item.Surname.ToLower() == instance.Surname.ToLower() &&
                            item.Forename.ToLower() == instance.Forename.ToLower())
                            {
                                return List.IndexOf(item);
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds one XML row per student through BuildImportXML, naming the combined-name column
        /// according to IsSurnameForename.
        /// </summary>
        public string GetImportXMLContent()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

            foreach (PupilDataImportStudent item in List)
            {
                item.BuildImportXML (xmlParameter);
            }

            return xmlParameter.XMLContent(PupilDataImportStudent.GetPopulateXMLColumnNames(isSurnameForename));
        }

        #endregion
    }
}
