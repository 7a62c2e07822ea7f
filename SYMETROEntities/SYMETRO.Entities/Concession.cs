/*
 * Extends a concession summary with a set of linked documents, loaded from the second table of a
 * data set, and folds those documents into validation, change tracking and undo. Each constructor
 * runs the base constructor, sets the active flag to false and the type binding to ID, fills from
 * its source if given, then clears change flags so loading does not look like an edit.
 */
using System.Data;
using SYMETRO.EntityCommon;
using SYMETRO.AttributeCommon;

namespace SYMETRO.Entities
{
    public class Concession : ConcessionSummary, IIDCodeDescriptionInactiveEntity, IDocumentLinkedEntity 
    {
        /// <summary>
        /// Created by its field initialiser, which C# runs before the base constructor, so it
        /// already exists when that constructor calls the overridden ClearChangeFlags.
        /// </summary>
        protected Documents documents = new Documents();

        public static string DOCUMENT_ENTITY_TYPE = "CONCESSION";

        public Concession()
        {
            initialiseAttributes();
            ClearChangeFlags();
        }

        public Concession(DataRow row)
        {
            initialiseAttributes();
            Populate(row);
            ClearChangeFlags();
        }

        public Concession(DataSet dataSet)
        {
            initialiseAttributes();
            Populate (dataSet);
            ClearChangeFlags();
        }

        private void initialiseAttributes()
        {
            active.Value = false;
            concessionType.TypeOfBindingUsedWhenReading =  EntityAttribute.enumEntityAttributeBinding.BIND_TO_ID;
        }

        private void loadDocuments(System.Data.DataTable table)
        {
        	documents.Populate(table);
        }

        public override void Populate(System.Data.DataRow row)
        {
            base.Populate (row);
        }
		
        /// <summary>
        /// Loads only when the set holds exactly two tables: the concession in the first row of the
        /// first table and its documents in the second table; any other table count leaves the
        /// object unchanged.
        /// </summary>
        public void Populate(DataSet dataSet)
        {
			// check the dataset contains concession records
            if (dataSet.Tables.Count == 2)
            {						
                DataRow row = dataSet.Tables[0].Rows[0];
                Populate(row);
				// load the documents corresponding to the concession	
				loadDocuments(dataSet.Tables[1]);
            }
        }

        /// <summary>
        /// Uses &amp;= instead of a short-circuit test, so every document is validated even after
        /// an earlier one fails.
        /// </summary>
        public override bool Valid()
        {
            bool ret = true;
            ret &= AbstractAttribute.Valid (this);
			foreach (Document doc in documents)
				ret &= doc.Valid();
			return ret;
		}

        public override bool Changed()
        {
            bool ret = false;
            ret |=  AbstractAttribute.Changed (this);
			ret |=  this.documents.Changed();
            return ret;
        }

        public override void UndoChanges()
        {
            AbstractAttribute.UndoChanges (this);
			documents.UndoChanges();
        }

        public override void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags (this);			
           	foreach (Document doc in documents)
				doc.ClearChangeFlags();       
        }
	
        /// <summary>
        /// Builds a document linked to this concession in the concession document domain; it is not
        /// added to Documents.
        /// </summary>
        public Document CreateNewDocument()
        {
            return new SYMETRO.Entities.Document (
                new DocumentLinkedEntitys(this), 
                InformationDomainEnum.DOCUMENT_CONCESSION); 
        }

        public Documents Documents
        {
            get { return documents; }
        }

        public DocumentLinkedEntityType EntityType
        {
            get { return DocManagementCache.DocumentLinkedEntityTypes.GetEntityType(DOCUMENT_ENTITY_TYPE);}
        }


    }
}
