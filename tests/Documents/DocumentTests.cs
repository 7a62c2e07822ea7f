/*
 * Tests DocManagementCache, which PopulateCache fills from six in-memory tables plus the user's
 * ConfidentialDocuments view right, and the save XML of the Documents collection. Each test
 * refills the static caches first. The confidential and private checks read that right and
 * Cache.CurrentUser, which one test swaps and restores. Documents track their own states, and
 * GetSaveXMLContent writes only new, changed and deleted ones.
 */
using System.Collections;
using System.Data;
using SYMETRO.Entities;
using Xunit;

namespace SYMETRO.Tests.DocManagement
{
    /// <summary>The document-management cache, the user's access to documents and groups, and the documents' save states.</summary>
    [Collection("Cache")]
    public class DocumentTests
    {
        /// <summary>The cache's six result sets, filled for the current user's rights.</summary>
        static void PopulateCache(bool confidentialRight)
        {
            // Only the view flag of ConfidentialDocuments varies between tests; it decides whether
            // the CONFIDENTIAL status is active.
            Cache.InformationDomains.Populate(Tables.Make("domain, view, update", Tables.Row("ConfidentialDocuments", confidentialRight ? "T" : "F", "F")));
            DataSet dataSet = new DataSet();
            // The tables follow the order in which the tests read them back: document types,
            // linked entity types, servers, statuses, groups, and then a table pairing type 10
            // with group 50.
            dataSet.Tables.Add(Tables.Make("lookup_value_id, code, description, active", Tables.Row(10, "STUDMED", "Medical notes", "T"), Tables.Row(11, "EXCLUSION", "Exclusion letter", "T")));
            dataSet.Tables.Add(Tables.Make("lookup_value_id, code, description, active", Tables.Row(20, "PERSON", "Person", "T"), Tables.Row(21, "CONCESSION", "Concession", "T")));
            dataSet.Tables.Add(Tables.Make("server_name, root_path", Tables.Row("DOCS1", "/srv/documents")));
            dataSet.Tables.Add(Tables.Make("lookup_value_id, code, description, active",
                Tables.Row(30, "PUBLIC", "Public", "T"), Tables.Row(31, "PRIVATE", "Private", "T"), Tables.Row(32, "CONFIDENTIAL", "Confidential", "T")));
            dataSet.Tables.Add(Tables.Make("user_id, base_group_id, code, description, user_name", Tables.Row(7, 50, "SENCO", "Special needs staff", "jbloggs")));
            dataSet.Tables.Add(Tables.Make("lookup_value_id, base_group_id", Tables.Row(10, 50)));
            DocManagementCache.Populate(dataSet);
        }

        [Fact]
        public void TheCacheIsPopulatedFromSixTables()
        {
            PopulateCache(false);

            Assert.True(DocManagementCache.Initialised);
            Assert.Equal(10, DocManagementCache.GetDocumentTypes().ItemByCode("STUDMED").ID);
            Assert.Equal("Exclusion letter", DocManagementCache.DocumentTypes.ItemByID(11).Description);
            Assert.Equal(21, DocManagementCache.DocumentLinkedEntityTypes.GetEntityType("CONCESSION").ID);
            // The method and the property return the same object.
            Assert.Same(DocManagementCache.DocumentLinkedEntityTypes, DocManagementCache.GetLinkedEntityTypes());
            Assert.Single(DocManagementCache.ServerDefinitions);
            Assert.Equal(3, DocManagementCache.GetDocumentStatus().Count);
            Assert.Single(DocManagementCache.DocManagementGroups);
        }

        [Fact]
        public void ConfidentialAndPrivateDocumentsNeedTheRightAndTheOwner()
        {
            PopulateCache(true);
            Assert.True(DocManagementCache.AreConfidentialDocumentsAvailable());
            // The CONFIDENTIAL row is loaded as active, yet Active follows the view right: it is
            // true here and false after the refill without the right.
            Assert.True(DocManagementCache.DocumentStatuss.ItemByCode(DocManagementCache.DOCUMENT_STATUS_CONFIDENTIAL).Active);

            PopulateCache(false);
            Assert.False(DocManagementCache.AreConfidentialDocumentsAvailable());
            Assert.False(DocManagementCache.DocumentStatuss.ItemByCode(DocManagementCache.DOCUMENT_STATUS_CONFIDENTIAL).Active);
            Assert.True(DocManagementCache.DocumentStatuss.ItemByCode(DocManagementCache.DOCUMENT_STATUS_PRIVATE).Active);

            // The current user is saved and put back because Cache is static and shared across the
            // collection. A private document is available only when its owner ID equals the
            // current user's ID.
            User user = Cache.CurrentUser;
            Cache.CurrentUser = new User { UserID = 7 };
            Assert.True(DocManagementCache.IsPrivateDocumentAvailable(7));
            Assert.False(DocManagementCache.IsPrivateDocumentAvailable(8));
            Cache.CurrentUser = user;
        }

        [Fact]
        public void AUsersDocumentGroupsAreReadOnePerRow()
        {
            DocManagementGroups groups = new DocManagementGroups(InformationDomainEnum.DocumentManagement, Tables.Make("user_id, base_group_id, code, description, user_name",
                Tables.Row(7, 50, "SENCO", "Special needs staff", "jbloggs"), Tables.Row(7, 51, "HEAD", "Head teachers", "jbloggs")));
            // The collection is indexed through IList; the constructor fills it with one group per
            // row, in table order.
            DocManagementGroup group = (DocManagementGroup)((IList)groups)[1];

            Assert.Equal(2, groups.Count);
            Assert.Equal(new object[] { 7, 51, "HEAD", "Head teachers", "jbloggs" }, new object[] { group.UserID, group.BasegroupID, group.BasegroupCode, group.BasegroupDescription, group.UserName });
            // A null table gives an empty collection rather than an error.
            Assert.Empty(new DocManagementGroups(InformationDomainEnum.DocumentManagement, null));
        }

        [Fact]
        public void OnlyNewChangedAndDeletedDocumentsAreSavedAndADeletionStaysADeletion()
        {
            PopulateCache(false);
            Documents documents = new Documents();
            documents.Populate(Tables.Make("document_id, document_type_id", Tables.Row(40, 10), Tables.Row(41, 10)));
            Document notes = (Document)documents[0];
            Assert.Equal("STUDMED", notes.DocumentType.Code);
            Assert.False(documents.Changed());
            // Freshly populated documents are unchanged, so they write an empty ROOT.
            Assert.Equal("<ROOT />", documents.GetSaveXMLContent());

            // After a type change, a deletion and an addition, the statuses read 3 for changed, 4
            // for deleted and 2 for new. The new document has no document_id yet, only its entity
            // and type 20 for PERSON.
            notes.DocumentType = (DocumentType)DocManagementCache.DocumentTypes.ItemByCode("EXCLUSION");
            ((Document)documents[1]).Delete();
            documents.Add(new DocumentLinkedEntity(5, "PERSON").CreateNewDocument());
            Assert.Equal("<ROOT><ROW document_id=\"40\" document_type_id=\"11\" status=\"3\" /><ROW document_id=\"41\" document_type_id=\"10\" status=\"4\" />"
                + "<ROW entity_id=\"5\" linked_entity_type_id=\"20\" status=\"2\" /></ROOT>", documents.GetSaveXMLContent());

            // Deleting the changed document turns its status to 4 but keeps its new type 11.
            notes.Delete();
            Assert.Contains("<ROW document_id=\"40\" document_type_id=\"11\" status=\"4\" />", documents.GetSaveXMLContent());
            Assert.Equal(DocManagementEntity.EntityState.Deleted, notes.State);

            // UndoChanges brings back the loaded type and cancels both deletions, but the added
            // document stays and is still saved.
            documents.UndoChanges();
            Assert.Equal("STUDMED", notes.DocumentType.Code);
            Assert.Equal("<ROOT><ROW entity_id=\"5\" linked_entity_type_id=\"20\" status=\"2\" /></ROOT>", documents.GetSaveXMLContent());
        }
    }
}
