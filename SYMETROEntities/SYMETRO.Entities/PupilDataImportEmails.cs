/*
 * Keeps a list of PupilDataImportEmail items, building one item per DataRow with the shared column
 * collection.
 */
using System.Data;


namespace SYMETRO.Entities
{
    [DataDictionaryAttribute("")]
    public class PupilDataImportEmails : ListAttribute<PupilDataImportEmail>
    {

        #region Constructors

        public PupilDataImportEmails()
            : base(InformationDomainEnum.None)
        {
        }

        public PupilDataImportEmails(DataRowCollection rows, DataColumnCollection columns)
            : base(InformationDomainEnum.None)
        {
            Populate(rows, columns);
        }

        #endregion

        #region Public Methods

        public void Populate(DataRow dataRow, DataColumnCollection columns)
        {
            AddItem(new PupilDataImportEmail(dataRow, columns));
        }

        /// <summary>
        /// Adds rows in collection order and does not check for duplicates, so calling Populate
        /// twice adds every row twice.
        /// </summary>
        public void Populate(DataRowCollection dataRows, DataColumnCollection columns)
        {
            foreach (DataRow row in dataRows)
            {
                AddItem(new PupilDataImportEmail(row, columns));
            }
        }

        #endregion

        /// <summary>
        /// Appends to the underlying list without checking for null or for an item already present.
        /// </summary>
        public void AddItem(PupilDataImportEmail instance)
        {
            List.Add(instance);
        }

        #region Public Methods

        public string GetImportXMLContent()
        {
            return "true";
        }

        #endregion

    }
}
