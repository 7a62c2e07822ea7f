namespace SYMETRO.Entities
{
	/// <summary>
	/// Cache of Document Management data
  /// Private Documents are those that no other user can view in the list - though they may be viewable in the directory structure
  /// </summary>
  public partial class DocManagementCache
	{
    #region Statics
    /// <summary>
    /// These lists are static, so every caller in the process shares the same instances; they are
    /// created once here and never replaced by Populate.
    /// </summary>
    private static Documents watchedDocuments = new Documents();
    private static Documents viewedDocuments = new Documents();
    private static Documents offlineDesktopDocuments = new Documents();

    /// <summary>
    /// Watched Documents
    /// </summary>
    public static Documents WatchedDocuments
    {
      get
      {
        return watchedDocuments;
      }
    }

    public static Documents ViewedDocuments
    {
      get
      {
        return viewedDocuments;
      }
    }

    public static Documents OfflineDesktopDocuments
    {
      get
      {
        return offlineDesktopDocuments;
      }
    }
    #endregion

	}
}
