using System.Data;

using SYMETRO.CachingService;

namespace SYMETRO.Entities
{
  /// <summary>
  /// A base class for all document management entities
  /// </summary>
  public abstract class DocManagementEntity
  {
    #region Enumerated Types

    /// <summary>
    /// The numeric values are explicit so stored or compared values keep their meaning if members
    /// are reordered.
    /// </summary>
    public enum EntityState
    {
      Undefined=0,
      Unchanged=1,
      New=2,
      Updated=3,
      Deleted=4
    }

    #endregion

    private EntityState state;
    
    /// <summary>
    /// Create the entity
    /// </summary>
    protected DocManagementEntity()
    {
      // A newly constructed entity is always New; loaders must set State explicitly to mark rows
      // read from storage as Unchanged.
      state = EntityState.New;
    }

    /// <summary>
    /// Delete this entity
    /// </summary>
    public void Delete()
    {
      state = EntityState.Deleted;
    }

		/// <summary>
		/// For a class that represents a separate table, update its state appropriately
		/// The default behaviour is to move the state to updated if it is neither new nor deleted
		/// </summary>
		protected virtual void UpdateState()
    {
      // A New entity stays New after edits, so it is still inserted rather than updated; a Deleted
      // entity stays Deleted.
      if (State != EntityState.New && State != EntityState.Deleted) 
      {
        state = EntityState.Updated;
      }
    }

    /// <summary>
    /// Get the state of the entity
    /// </summary>
    public virtual EntityState State
    {
      get
      {
        return state;
      }
      set
      {
        state = value;
      }
    }

    /// <summary>
    /// Check that the document is valid
    /// Subclasses can override this method to define a suitable validation checking sequence
    /// </summary>
    public virtual void Validate()
    {
    }
  }
}
