/*
 * Holds one user's membership in a document management group as typed attributes for user id, user
 * name, base group id, code and description. The domain constructor creates the attributes, and
 * the row constructor then fills them from a data row through SqlBinding. The value accessors read
 * and write through those attributes, so attributes must be created before any value is used.
 * DocManagementGroups builds one instance per row of its table.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
  /// <summary>
  /// A document management group membership of a user.
  /// </summary>
  public class DocManagementGroup
  {
    #region Member Variables

    private IntegerAttribute userId;
    private StringAttribute userName;
    private IntegerAttribute basegroupId;
    private StringAttribute basegroupCode;
    private StringAttribute description;

    #endregion

    #region Constructors

    /// <summary>
    /// Leaves every attribute field null; only the constructors taking an information domain create
    /// them.
    /// </summary>
    public DocManagementGroup()
    {

    }

    public DocManagementGroup(InformationDomainEnum informationDomainEnum)
      : this()
    {
      // Runs before Populate in the row constructor, so the attributes exist when columns are
      // bound into them.
      createAttributes(informationDomainEnum);
    }

    public DocManagementGroup(InformationDomainEnum informationDomainEnum, DataRow row)
      : this(informationDomainEnum)
    {
      Populate(row);
    }

    #endregion

    #region Attribute Accessors

    public IntegerAttribute UserIdAttribute
    {
      get
      {
        return userId;
      }
    }

    public IntegerAttribute BasegroupIdAttribute 
    {
      get
      {
        return basegroupId;
      }
    }

    public StringAttribute BasegroupCodeAttribute 
    {
      get
      {
        return basegroupCode;
      }
    }

    public StringAttribute BasegroupDescriptionAttribute 
    {
      get
      {
        return description;
      }
    }

    public StringAttribute UserNameAttribute 
    {
      get
      {
        return userName;
      }
    }

    #endregion

    #region Value Accessors

    public int UserID
    {
      get
      {
        // Each value accessor passes straight through to its attribute, so it needs
        // createAttributes to have run.
        return userId.Value;
      }
      set
      {
        userId.Value = value;
      }
    }

    public int BasegroupID 
    {
      get
      {
        return basegroupId.Value;
      }
      set
      {
        basegroupId.Value = value;
      }
    }

    public string BasegroupCode 
    {
      get
      {
        return basegroupCode.Value;
      }
      set
      {
        basegroupCode.Value = value;
      }
    }

    public string BasegroupDescription 
    {
      get
      {
        return description.Value;
      }
      set
      {
        description.Value = value;
      }
    }

    public string UserName 
    {
      get
      {
        return userName.Value;
      }
      set
      {
        userName.Value = value;
      }
    }
    
    #endregion

    #region Implementation

    /// <summary>
    /// Every attribute gets the same information domain, which is the one passed to the
    /// constructor.
    /// </summary>
    private void createAttributes(InformationDomainEnum informationDomainEnum)
    {
      userId = new IntegerAttribute(informationDomainEnum);
      basegroupId = new IntegerAttribute(informationDomainEnum);
      basegroupCode = new StringAttribute(0,10,informationDomainEnum);
      description = new StringAttribute(0,32,informationDomainEnum);
      userName = new StringAttribute(0,255,informationDomainEnum);
    }
    
    /// <summary>
    /// Columns map as user_id to UserID, base_group_id to BasegroupID, code to BasegroupCode,
    /// description to BasegroupDescription and user_name to UserName.
    /// </summary>
    public void Populate(DataRow row)
    {
      SqlBinding.BindAttribute(row,"user_id",userId);
      SqlBinding.BindAttribute(row,"base_group_id",basegroupId);
      SqlBinding.BindAttribute(row,"code",basegroupCode);
      SqlBinding.BindAttribute(row,"description",description);
      SqlBinding.BindAttribute(row,"user_name",userName);
    }

    #endregion
  }
}
