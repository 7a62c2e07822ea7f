/*
 * Loads group types, base groups, their relationships, group sets and academic years from a data
 * set, then links each group to the sets that contain it. Any group type no loaded set refers to
 * gets two generated sets: one for active groups spanning the whole database date range, and one
 * for the other groups ending just before the effective date, kept apart in outOfRangeSets.
 * RemoveUnusedInactives later prunes groups from those inactive sets that a membership collection
 * does not contain. EffectiveDate must be set before LoadCurrentGroups to affect the inactive end
 * date; the data-set constructor loads at once with today's date.
 */
using System;
using System.Data;
using SYMETRO.Entities.GroupManagement;

namespace SYMETRO.Entities
{
  public class StudentCulturalContext
  {
    #region Table_Indexes
    /// <summary>
    /// The table indexes skip 0 and 5, so the data set must hold at least 8 tables.
    /// </summary>
    private const int TABLE_BASE_GROUPS_TYPES  = 1;
    private const int TABLE_BASE_GROUPS        = 2;
    private const int TABLE_GROUP_SETS         = 3;
    private const int TABLE_GROUPS_IN_GROUP_SET = 4;
    private const int TABLE_YEAR_REG_LINK      = 6;
    private const int TABLE_ACC_YEARS          = 7;
    #endregion

    #region Data
    private BaseGroupTypes baseGroupTypesCollection;
    private BaseGroups baseGroupsCollection;
    private BaseGroupRelationships baseGroupRelationships;
    private GroupSets groupSetCollection;
    private AccademicYears accademicYearCollection;
    /// <summary>
    /// Generated inactive sets; kept out of groupSetCollection and read only by
    /// RemoveUnusedInactives.
    /// </summary>
    private GroupSets outOfRangeSets = new GroupSets();
    #endregion

    #region Public_Access
    public BaseGroupTypes BaseGroupTypesCollection       { get { return baseGroupTypesCollection; }}
    public BaseGroups     BaseGroupsCollection            { get { return baseGroupsCollection; }}
    public BaseGroupRelationships BaseGroupRelationships { get { return baseGroupRelationships; }}
    public GroupSets      GroupSetCollection              { get { return groupSetCollection; }}
    public AccademicYears AccademicYearCollection         { get { return accademicYearCollection; }}
    #endregion

        /// <summary>
        /// Defaults to today; read only when addMissingGroupSets builds inactive sets.
        /// </summary>
        private DateTime effectiveDate = DateTime.Today;

        public DateTime EffectiveDate
        {
          get { return effectiveDate; }
          set { effectiveDate = value; }
        }

        public StudentCulturalContext( )
    {
    }

    public StudentCulturalContext(DataSet dataSet)
      : this()
    {
      LoadCurrentGroups(dataSet);
    }

    /// <summary>
    /// Throws NullReferenceException before any data set is loaded, since only LoadCurrentGroups
    /// creates these collections.
    /// </summary>
    public void Clear()
    {
      BaseGroupTypesCollection.Clear();
      BaseGroupsCollection.Clear();
      GroupSetCollection.Clear();
      AccademicYearCollection.Clear();
    }

    private void addMissingGroupSets()
    {
      // first find all base grouptypes that are not included in any of the collected types or 
      // are not implied by the type.
      BaseGroupTypes missingGroupSets = new BaseGroupTypes();

      // Start with every type, then strike out each type that a loaded set refers to.
      foreach(BaseGroupType type in baseGroupTypesCollection)
      {
        missingGroupSets.Add(type);
      }

      foreach(GroupSet set in GroupSetCollection)
      {
        // any group type of the associated type is presumed covered
        BaseGroupType type = missingGroupSets.ItemByID(set.BaseGroupTypeID.Value) as BaseGroupType;
        // A set whose type is not in the collection changes nothing.
        if (type != null)
        {
          missingGroupSets.Remove(type);
        }
      }
            
      // create a group set for each missing type and add it to the type and to
      // our list of group sets
      foreach (BaseGroupType missingType in missingGroupSets)
      {
        GroupSet currentGroupSet = new GroupSet();
        currentGroupSet.BaseGroupTypeID.Value = missingType.ID;
        currentGroupSet.StartDate.Value = Cache.DBMinDate;
        currentGroupSet.EndDate.Value = Cache.DBMaxDate;
        GroupSet inactiveSet = new GroupSet();
        inactiveSet.BaseGroupTypeID.Value = missingType.ID;
        // The inactive set starts a year before DBMinDate and ends one minute before the effective
        // day begins, e.g. effective day D gives 23:59 on the day before D.
        inactiveSet.StartDate.Value = Cache.DBMinDate.AddYears(-1);
        inactiveSet.EndDate.Value = effectiveDate.Date.AddMinutes(-1);
        for (int index = 0; index < missingType.BaseGroups.Count; index++)
        {
          BaseGroup group = missingType.BaseGroups[index];

          // Groups with no active state go into neither set.
          if (group != null && !group.ActiveStateAttribute.IsNull)
          {
            // Only state code "A" counts as active; every other code goes to the inactive set.
            if (group.ActiveState.Code == "A")
            {
              currentGroupSet.GroupIDCollection.Add(group);
              group.ParentGroupSets.Add(currentGroupSet);
            }
            else
            {
              inactiveSet.GroupIDCollection.Add(group);
              group.ParentGroupSets.Add(inactiveSet);
            }
          }
        }

        // Active sets join the main collection; inactive ones go only to outOfRangeSets.
        groupSetCollection.Add(currentGroupSet);
        outOfRangeSets.Add(inactiveSet);
      }
    }

    /// <summary>
    /// For each membership collection whose first member's type matches an inactive set, removes
    /// every group it does not contain from that set, the group collection, the type's group list
    /// and the group's parent sets. Empty membership collections remove nothing.
    /// </summary>
    public void RemoveUnusedInactives(StudentCulturalDetails culturalDetails)
    {
      foreach (StudentMembershipCollection membershipCollection in culturalDetails.CulturalMemberships)
      {
        foreach (GroupSet set in outOfRangeSets)
        {
          int index = 0;

          // index advances only when nothing is removed, because a removal shifts the next group
          // into the same slot.
          while (index < set.GroupIDCollection.Count)
          {
            BaseGroup group = set.GroupIDCollection[index];
            BaseGroupType groupType = baseGroupTypesCollection.ItemByID(set.BaseGroupTypeID.Value) as BaseGroupType;

            if (membershipCollection.Count > 0
              && membershipCollection[0].BaseGroupTypeID == set.BaseGroupTypeID.Value
              && !membershipCollection.Contains(group))
            {
              set.GroupIDCollection.Remove(group);
              baseGroupsCollection.Remove(group);
              groupType.BaseGroups.Remove(group);
              group.ParentGroupSets.Remove(set);
            }
            else
            {
              index++;
            }
          }
        }
      }
    }

    /// <summary>
    /// Order matters: groups need the types, relationships and sets need the groups, and
    /// addMissingGroupSets needs the sorted sets and the group-to-set links made below.
    /// </summary>
    public void LoadCurrentGroups(DataSet dataSet)
    {
      baseGroupTypesCollection = new BaseGroupTypes(dataSet.Tables[TABLE_BASE_GROUPS_TYPES]);
      baseGroupsCollection = new BaseGroups(dataSet.Tables[TABLE_BASE_GROUPS], baseGroupTypesCollection);
      baseGroupRelationships = new BaseGroupRelationships(dataSet.Tables[TABLE_YEAR_REG_LINK], baseGroupsCollection);
      groupSetCollection =
          new GroupSets(dataSet.Tables[TABLE_GROUP_SETS], baseGroupsCollection, baseGroupTypesCollection);
      groupSetCollection.Sort();

      foreach (DataRow row in dataSet.Tables[TABLE_GROUPS_IN_GROUP_SET].Rows)
      {
        int baseGroupId = Convert.ToInt32( row["base_group_id"].ToString() );
        int baseGroupSetId = Convert.ToInt32( row["base_group_set_id"].ToString() );

        BaseGroup group = baseGroupsCollection.GroupById(baseGroupId);
        // Link rows for a group not in the collection are skipped.
        if (group != null)
        {
          GroupSet set = groupSetCollection.ById(baseGroupSetId);
          // Links are recorded both ways, group to set and set to group.
          group.ParentGroupSets.Add(set);
          set.GroupIDCollection.Add(group);
        }
      }

      addMissingGroupSets();
      // Academic years are loaded last and use none of the group data.
      accademicYearCollection = new AccademicYears(dataSet.Tables[TABLE_ACC_YEARS]);
    }
  }
}
