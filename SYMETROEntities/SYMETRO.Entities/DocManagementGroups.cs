using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
  /// <summary>
  /// A collection of document permissions for a user
  /// </summary>
  public class DocManagementGroups: CollectionBase
  {
    /// <summary>
    /// The domain argument is not used here; the collection starts empty.
    /// </summary>
    public DocManagementGroups(InformationDomainEnum informationDomainEnum)
    {

    }

    public DocManagementGroups(InformationDomainEnum informationDomainEnum, DataTable table)
    {
      Populate(informationDomainEnum, table);
    }

    /// <summary>
    /// Populate the collection of document permissions
    /// </summary>
    /// <param name="dataTable">Table holding the collection</param>
    public void Populate(InformationDomainEnum informationDomainEnum, DataTable dataTable)
    {
      // A null table leaves the collection as it is rather than throwing, so a missing permissions
      // result yields no memberships.
      if (dataTable==null)
      {
        return;
      }
      // One membership is added per row, and duplicates are not filtered, so a user appearing in
      // the same group twice gives two entries.
      foreach (DataRow row in dataTable.Rows)
      {
        Add(new DocManagementGroup(informationDomainEnum,row));
      }
    }

    /// <summary>
    /// Add the specified instance
    /// </summary>
    /// <param name="instance">item to add</param>
    public void Add(DocManagementGroup instance)
    {
      List.Add(instance);
    }

    /// <summary>
    /// Remove the specified instance
    /// </summary>
    /// <param name="instance">item to remove</param>
    public void Remove(DocManagementGroup instance)
    {
      List.Remove(instance);
    }
  }
}
