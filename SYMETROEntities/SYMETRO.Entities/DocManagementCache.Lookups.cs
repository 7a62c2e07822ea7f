using System.Data;

using SYMETRO.CachingService;

namespace SYMETRO.Entities
{
  /// <summary>
  /// Cache of Document Management data
  /// Private Documents are those that no other user can view in the list - though they may be viewable in the directory structure
  /// </summary>
  public partial class DocManagementCache
  {
    #region Constants

    /// <summary>
    /// Indexes of the tables in the DataSet passed to Populate, so the query must return its result
    /// sets in this order.
    /// </summary>
    private const int TABLE_DOCUMENT_TYPES = 0;
    private const int TABLE_LINKED_DOCUMENT_TYPES = 1;
    private const int TABLE_SERVERS = 2;
    private const int TABLE_DOCUMENT_STATUS = 3;
    private const int TABLE_USER_PERMISSIONS = 4;
    private const int TABLE_DOCUMENT_TYPE_PERMISSIONS = 5;
    private const int TABLE_COUNT = 6;

    /// <summary>
    /// Status codes matched against the status table; ItemByCode is looked up with the confidential
    /// code.
    /// </summary>
    public const string DOCUMENT_STATUS_PRIVATE = "PRIVATE";
    public const string DOCUMENT_STATUS_PUBLIC = "PUBLIC";
    public const string DOCUMENT_STATUS_CONFIDENTIAL = "CONFIDENTIAL";

    #endregion

    private static DocumentTypes documentTypes;
    private static DocumentLinkedEntityTypes entityTypes;
    private static DocumentStatuss documentStatuss;
    public static DocManagementGroups docManagementGroups;
    private static bool initialised = false;
    private static DocumentServerDefinitionCollection documentServerDefinitions;

    /// <summary>
    /// Document Types
    /// </summary>
    public static DocumentTypes DocumentTypes
    {
      get
      {
        return documentTypes;
      }
    }

    /// <summary>
    /// Linked Entity Types
    /// </summary>
    public static DocumentLinkedEntityTypes DocumentLinkedEntityTypes
    {
      get
      {
        return entityTypes;
      }
    }

    public static AbstractCollection GetDocumentTypes()
    {
      return DocumentTypes;
    }

    public static AbstractCollection GetLinkedEntityTypes()
    {
      return DocumentLinkedEntityTypes;
    }

    public static AbstractCollection GetDocumentStatus()
    {
      return DocumentStatuss;
    }
    
    public static DocManagementGroups DocManagementGroups
    {
      get
      {
        return docManagementGroups;
      }
    }   

    public static bool Initialised
    {
      get
      {
        return initialised;
      }
    }

    /// <summary>
    /// Document Server Definitions
    /// </summary>
    public static DocumentServerDefinitionCollection ServerDefinitions
    {
      get
      {
        return documentServerDefinitions;
      }
    }

    public static DocumentStatuss DocumentStatuss
    {
      get
      {
        return documentStatuss;
      }
    }

    /// <summary>
    /// Populate data in the cache using a set of tables
    /// </summary>
    /// <param name="dataSet">Set of tables</param>
    public static void Populate(DataSet dataSet)
    {

      // create the association
      DataRelation documentTypePermissionRelation = new DataRelation("DocumentTypePermissionRelation", dataSet.Tables[TABLE_DOCUMENT_TYPES].Columns["lookup_value_id"], dataSet.Tables[TABLE_DOCUMENT_TYPE_PERMISSIONS].Columns["lookup_value_id"]);
      // Adding a relation with the same name to a DataSet that already has one throws, so the same
      // DataSet cannot be passed to Populate twice.
      dataSet.Relations.Add(documentTypePermissionRelation);

      // create a collection of document types
      documentTypes = new DocumentTypes(dataSet.Tables[TABLE_DOCUMENT_TYPES],documentTypePermissionRelation);

      // create a collection of linked document types
      entityTypes = new DocumentLinkedEntityTypes(dataSet.Tables[TABLE_LINKED_DOCUMENT_TYPES]);

      // create a collection of server definitions
      documentServerDefinitions = new DocumentServerDefinitionCollection(dataSet.Tables[TABLE_SERVERS]);

      // create a collection of document status
      documentStatuss = new DocumentStatuss(dataSet.Tables[TABLE_DOCUMENT_STATUS]);

      // ensure that the confidential status is not available if the user cannot use confidential documents
      if (!AreConfidentialDocumentsAvailable())
      {
        // Assumes the status table holds a row with the confidential code; without one the lookup
        // result is dereferenced directly.
        documentStatuss.ItemByCode(DOCUMENT_STATUS_CONFIDENTIAL).ActiveAttribute.Value = false;
      }

      // create a collection of user document groups
      docManagementGroups = new DocManagementGroups(InformationDomainEnum.Unrestricted, dataSet.Tables[TABLE_USER_PERMISSIONS]);

      // successfully initialised
      initialised = true;
    }

    /// <summary>
    /// Evaluated against the current user at the time of the call, while the cached statuses
    /// reflect the user at the time Populate ran.
    /// </summary>
    public static bool AreConfidentialDocumentsAvailable()
    {
      return Cache.InformationDomains.ViewPermitted(InformationDomainEnum.ConfidentialDocuments);
    }

    /// <summary>
    /// A private document is available only to its owner, compared by user ID.
    /// </summary>
    public static bool IsPrivateDocumentAvailable(int ownerID)
    {
      return Cache.CurrentUser.UserID == ownerID;
    }
  }
}
