using System;
using System.Data;
using System.Collections;

using SYMETRO.Entities.GroupManagement;


namespace SYMETRO.Entities
{
	/// <summary>
	/// Collects the existing groups in the database, that can be used in registration
	/// </summary>
	public class StudentRegistrationContext
	{
		private BaseGroupTypes baseGroupTypesCollection;
		private BaseGroups baseGroupsCollection;
		private BaseGroupRelationships baseGroupRelationships;
		private GroupSets groupSetCollection;
		private AccademicYears accademicYearCollection;
		private GroupSets outOfRangeSets = new GroupSets();

		/// <summary>
		/// Indexes into the result set tables; table 0 and table 5 are not read here.
		/// </summary>
		const int TABLE_BASE_GROUPS_TYPES = 1;
		const int TABLE_BASE_GROUPS = 2;
		const int TABLE_GROUP_SETS = 3;
		const int TABLE_GROUPS_IN_GROUP_SET = 4;
		const int TABLE_YEAR_REG_LINK = 6;
		const int TABLE_ACC_YEARS = 7;
		const int TABLE_SPECIAL_REG = 8;

		public StudentRegistrationContext()
		{
		}

		/// <summary>
		/// All member collections are built in LoadCurrentGroups, so after the parameterless
		/// constructor they stay null until it is called.
		/// </summary>
		public StudentRegistrationContext(DataSet dataSet)
			: this()
		{
			// make memeber collections
			LoadCurrentGroups(dataSet);
		}

		/// <summary>
		/// Get the collection of base Group Types
		/// </summary>
		public BaseGroupTypes BaseGroupTypesCollection
		{
			get { return baseGroupTypesCollection; }
		}

		/// <summary>
		/// Get the collection of base Groups
		/// </summary>
		public BaseGroups BaseGroupsCollection
		{
			get { return baseGroupsCollection; }
		}

		/// <summary>
		/// Gets the collection of base group relationships
		/// </summary>
		public BaseGroupRelationships BaseGroupRelationships
		{
			get { return baseGroupRelationships; }
		}

		/// <summary>
		/// Get the collection of GroupSets
		/// </summary>
		public GroupSets GroupSetCollection
		{
			get { return groupSetCollection; }
		}

		public AccademicYears AccademicYearCollection
		{
			get { return accademicYearCollection; }
		}

		/// <summary>
		/// Clears the collection of current groups to empty
		/// </summary>
		public void Clear()
		{
			// Relationships and the out-of-range sets are left untouched.
			this.BaseGroupTypesCollection.Clear();
			this.BaseGroupsCollection.Clear();
			this.GroupSetCollection.Clear();
			this.AccademicYearCollection.Clear();
		}

		/// <summary>
		/// Finds a BaseGroupType object in the collection of base group types by its code
		/// </summary>
		/// <param name="code">yhe code to search for</param>
		/// <returns>A BaseGroupType object if present, otherwise null</returns>
		private BaseGroupType typeByCode(string code)
		{
			foreach (BaseGroupType baseGroupType in this.baseGroupTypesCollection)
			{
				if (string.Compare(baseGroupType.Code, code, true) == 0)
				{
					return baseGroupType;
				}
			}

			return null;
		}

		/// <summary>
		/// Links every year group to every group listed in the table, for each pair of their group
		/// sets whose dates overlap, using relation type "RY". Nothing happens when there is no
		/// "YearGp" type.
		/// </summary>
		private void mapSpecialRegUnits(DataTable specialRegUnitData)
		{
			BaseGroupType yearType = this.baseGroupTypesCollection.ItemByCode("YearGp") as BaseGroupType;

			if (yearType != null)
			{
				BaseGroups specialBaseGroups = new BaseGroups();

				// find out which basegroups are "special" acccording to input table
				foreach (DataRow row in specialRegUnitData.Rows)
				{
					// IDs in the table that have no loaded base group are ignored.
					int baseGroupID = int.Parse(row["base_group_id"].ToString());
					BaseGroup potentialBaseGroup = baseGroupsCollection.GroupById(baseGroupID);

					if (potentialBaseGroup != null)
					{
						specialBaseGroups.Add(potentialBaseGroup);
					}
				}

				// create intersection rels, from standard year groups to special year groups
				foreach (BaseGroup specialBaseGroup in specialBaseGroups)
				{
					foreach (GroupSet specialBaseGroupSet in specialBaseGroup.ParentGroupSets)
					{
						// all other year groups are adapted
						foreach (BaseGroup yeargroup in yearType.BaseGroups)
						{
							foreach (GroupSet yeargroupSet in yeargroup.ParentGroupSets)
							{
								createIntersectionRelationship(yeargroup, yeargroupSet, specialBaseGroup, specialBaseGroupSet, "RY");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates a BaseGroupRelationship object, where the intersection of dates is as defined.
		/// This is added to the baseGroupRelationships collection
		/// </summary>
		/// <param name="parent">The parent baseGroup</param>
		/// <param name="parentSet">The parent BaseGroup's GroupSet</param>
		/// <param name="child">The child Base Group</param>
		/// <param name="childSet">The child Basegroup's GroupSet</param>
		/// <param name="relType">The Relation Type formed between the two Base Groups</param>
		private void createIntersectionRelationship(BaseGroup parent, GroupSet parentSet, BaseGroup child, GroupSet childSet, string relType)
		{
			// A null date is treated as unbounded, taking the database minimum for a start and the
			// maximum for an end.
			DateTime childGroupSetStartDate = (childSet.StartDate.IsNull) ? Cache.DBMinDate : childSet.StartDateValue;
			DateTime childGroupSetEndDate = (childSet.EndDate.IsNull) ? Cache.DBMaxDate : childSet.EndDateValue;
			DateTime parentGroupSetStartDate = (parentSet.StartDate.IsNull) ? Cache.DBMinDate : parentSet.StartDateValue;
			DateTime parentGroupSetEndDate = (parentSet.EndDate.IsNull) ? Cache.DBMaxDate : parentSet.EndDateValue;

			// Only a child set that starts inside the parent's range counts; a child starting
			// before the parent gets no relationship even if the ranges overlap. Example: parent
			// Jan-Dec, child Mar-next Jun gives Mar-Dec.
			if (childGroupSetStartDate >= parentGroupSetStartDate && childGroupSetStartDate <= parentGroupSetEndDate)
			{
				// the child group set start date falls inside the range of the parent
				DateTime intersectionStartDate = childGroupSetStartDate;
				DateTime intersectionEndDate = childGroupSetEndDate;

				// see if the start date of the bounds begins later than the start of the  child's
				if (parentGroupSetStartDate > intersectionStartDate)
				{
					intersectionStartDate = parentGroupSetStartDate;
				}

				// see if the end date of the bounds  is earlier than the end of the  child's 
				if (parentGroupSetEndDate < intersectionEndDate)  // yup - part of the child that's in the bounds
				{
					intersectionEndDate = parentGroupSetEndDate;
				}

				BaseGroupRelationship groupRelationship = new BaseGroupRelationship(parent, child, relType, intersectionStartDate,  intersectionEndDate);
				baseGroupRelationships.Add(groupRelationship);
			}
		}

		/// <summary>
		/// Find GroupSets that are missing from our collection and add them
		/// </summary>
		private void addMissingGroupSets()
		{
			// Types with no group set at all get two new sets: an open-ended one for active groups
			// and one for the rest.
			BaseGroupTypes mandatoryTypes = new BaseGroupTypes();

			foreach (BaseGroupType type in this.baseGroupTypesCollection)
			{
				mandatoryTypes.Add(type);
			}

			foreach (GroupSet set in this.GroupSetCollection)
			{
				BaseGroupType found = mandatoryTypes.ItemByID(set.BaseGroupTypeID.Value) as BaseGroupType;

				if (found != null)
				{
					mandatoryTypes.Remove(found);
				}
			}

			foreach (BaseGroupType mandatory in mandatoryTypes)
			{
				GroupSet newActive = new GroupSet();
				newActive.BaseGroupTypeID.Value = mandatory.ID;
				newActive.StartDate.Value = Cache.DBMinDate;
				newActive.EndDate.Value = Cache.DBMaxDate;

				GroupSet newInactive = new GroupSet();
				newInactive.BaseGroupTypeID.Value = mandatory.ID;
				// The inactive set spans a single day a year before the database minimum, so it
				// can never hold a date in range.
				newInactive.StartDate.Value = Cache.DBMinDate.AddYears(-1); // short cut for non-nullable date field
				newInactive.EndDate.Value = newInactive.StartDate.Value;

				int count = mandatory.BaseGroups.Count;

				// assign groups to the new sets
				for (int i = 0; i < count; i++)
				{
					BaseGroup group = mandatory.BaseGroups[i];

					// Groups with no active state are put in neither set.
					if (group != null && group.ActiveStateAttribute.IsNull == false)
					{

						if (group.ActiveState.Code == "A")
						{
							newActive.GroupIDCollection.Add(group);
							group.ParentGroupSets.Add(newActive);
						}
						else
						{
							newInactive.GroupIDCollection.Add(group);
							group.ParentGroupSets.Add(newInactive);
						}
					}


				}

				this.groupSetCollection.Add(newActive);
				// The inactive set is kept apart from the main collection and only reached by
				// RemoveUnusedInactives.
				this.outOfRangeSets.Add(newInactive);
			}
		}

		/// <summary>
		/// Remove any groups from the collection of groups that are unused by the provided RegistrationDetails
		/// This is to save processing time and item load times, by keeping current groups on each form
		/// </summary>
		/// <param name="regDetails">The Registration Details being evaluated for removal of stale / unused groups</param>
		public void RemoveUnusedInactives(StudentRegistrationDetails regDetails)
		{
			// for each student event
			foreach (StudentMembershipCollection studentMembers in regDetails.RegistrationMembers)
			{

				// A group stays only while one of the pupil's membership collections holds it; the
				// index moves on only when nothing was removed.
				foreach (GroupSet outdatedSet in this.outOfRangeSets)
				{
					int j = 0;

					while (j < outdatedSet.GroupIDCollection.Count)
					{
						BaseGroup baseGroup = outdatedSet.GroupIDCollection[j];
						BaseGroupType baseGroupType = this.baseGroupTypesCollection.ItemByID(outdatedSet.BaseGroupTypeID.Value) as BaseGroupType;

						// only remove these groups who are unused
						if (!Array.Exists(regDetails.RegistrationMembers, members => members.Contains(baseGroup)))
						{
							outdatedSet.GroupIDCollection.Remove(baseGroup);
							this.baseGroupsCollection.Remove(baseGroup);
							// The group is taken out of every collection that refers to it so that
							// no stale references remain.
							baseGroupType.BaseGroups.Remove(baseGroup);

							baseGroup.ParentGroupSets.Remove(outdatedSet);
						}
						else
						{
							j++;
						}
					}

				}

			}

		}

		/// <summary>
		/// removed unneeded miscellaneous group (rollcall and workexperience) for the special groups stuff- some of the logic depends on the
		/// groups being mandatory
		/// </summary>
		private void removeUnNeededGroups()
		{
			BaseGroupType groupType = this.baseGroupTypesCollection.ItemByCode("Miscell") as BaseGroupType;

			if (groupType != null)
			{
				// The index only moves on when nothing was removed, so no group is skipped after
				// RemoveAt shifts the list.
				for (int i = 0; i < groupType.BaseGroups.Count; )
				{
					BaseGroup group = groupType.BaseGroups[i];

					if (group != null)
					{
						// if not miscell and not present
						if (group.GroupCode != "A" && group.GroupCode != "P")
						{
							groupType.BaseGroups.RemoveAt(i);
							baseGroupsCollection.Remove(group);
						}
						else
						{
							i++;
						}
					}
					else
					{
						i++;
					}
				}

				// add special ALLDAYS misc group
				// let's only do this if there's anything to anything to add it to (i.e. there's 1 workex / daily attend)

				if (groupType.BaseGroups.Count > 0)
				{
					// The shared AllDays group takes its type from the first remaining group and
					// is added only when at least one remains.
					BaseGroup allDaysGroup = StudentRegistrationDetails.AllDays;

					allDaysGroup.BaseGrpType = groupType.BaseGroups[0].BaseGrpType; // which miscell shows depends on this first element i.e. workex / daily attd

					groupType.BaseGroups.Add(allDaysGroup);
					baseGroupsCollection.Add(allDaysGroup);
				}
			}
		}

		/// <summary>
		/// Load the registration context with the existing database groups to use
		/// </summary>
		/// <param name="dataSet">The StudentRegistrationContext creator's query on the database</param>
		public void LoadCurrentGroups(DataSet dataSet)
		{
			// The order matters: types come before groups, groups are pruned before relationships
			// and sets refer to them, and links come before special mapping and missing sets.
			this.baseGroupTypesCollection = new BaseGroupTypes(dataSet.Tables[TABLE_BASE_GROUPS_TYPES]);
			this.baseGroupsCollection = new BaseGroups(dataSet.Tables[TABLE_BASE_GROUPS], this.baseGroupTypesCollection);

			// need to remove workex / dailyattend / some miscells, because they're not part of student registration, just hold onto "all days" 

			this.removeUnNeededGroups();

			this.baseGroupRelationships = new BaseGroupRelationships(dataSet.Tables[TABLE_YEAR_REG_LINK], this.baseGroupsCollection);
			this.groupSetCollection = new GroupSets(dataSet.Tables[TABLE_GROUP_SETS], this.baseGroupsCollection, this.baseGroupTypesCollection);

			// sort them so we can find collisions OK  - this need do be done before OORS are added
			((ArrayList)this.groupSetCollection).Sort();

			// for each group in the set, add the set to the collection of group sets in it's BaseGroup object
			foreach (DataRow row in dataSet.Tables[TABLE_GROUPS_IN_GROUP_SET].Rows)
			{
				int baseGroupID = Convert.ToInt32(row["base_group_id"].ToString());
				int setID = Convert.ToInt32(row["base_group_set_id"].ToString());

				BaseGroup group = this.BaseGroupsCollection.GroupById(baseGroupID);

				if (group != null)
				{
					// Assumes every set ID in the link table exists in the loaded sets; a group
					// link is skipped only when the group is missing.
					GroupSet set = this.GroupSetCollection.ById(setID);

					group.ParentGroupSets.Add(set);
					set.GroupIDCollection.Add(group);
				}
			}

			// transfers any "special" registration groups to reflect the changes at the database level
			this.mapSpecialRegUnits(dataSet.Tables[TABLE_SPECIAL_REG]);

			// if the creator only queries certain predefined existing groups, we'll add these last
			this.addMissingGroupSets();

			this.accademicYearCollection = new AccademicYears(dataSet.Tables[TABLE_ACC_YEARS]);
		}



	}
}
