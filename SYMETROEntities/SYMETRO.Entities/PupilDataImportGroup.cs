/*
 * Models one node in a tree of selectable groups for the pupil data import. Its values live in
 * attribute objects bound from a DataRow by column name, and its children sit in a
 * PupilDataImportGroups list. Every constructor that takes a row binds it and then clears change
 * flags, so the loaded values become the baseline for Changed and UndoChanges. The Build...XML
 * methods append the node's fields to a shared DatabaseXMLParameter in the order given by
 * GetSaveXMLColumnNames, and they do so only when the node is Selected.
 */
using System.Data;

using System.Security.Permissions;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for PupilDataImportGroup.
	/// </summary>
	[DataDictionaryAttribute("")]
	public class PupilDataImportGroup 
	{
		#region Data Elements

		private IntegerAttribute	parentGroupId	= new IntegerAttribute(InformationDomainEnum.None);
		private IntegerAttribute	groupId			= new IntegerAttribute(InformationDomainEnum.None);
		private StringAttribute		groupName		= new StringAttribute(1,100, InformationDomainEnum.None);
		/// <summary>
		/// Starts as an empty list, so Contains and Changed can read SubGroups.Value before any
		/// subgroups are loaded.
		/// </summary>
		private PupilDataImportGroups	subGroups		= new PupilDataImportGroups();
		private BoolAttribute		selected		= new BoolAttribute(InformationDomainEnum.None);
		private BoolAttribute		exclude			= new BoolAttribute(InformationDomainEnum.None);
		private IntegerAttribute	personId		= new IntegerAttribute(InformationDomainEnum.None);
		private StringAttribute		groupCode		= new StringAttribute(1,32, InformationDomainEnum.None);
		private StringAttribute		groupTypeCode	= new StringAttribute(0,32, InformationDomainEnum.None);
		/// <summary>
		/// Set only through the (parent, row) constructor or the ParentGroup setter; it is a
		/// separate value from the parent_group_id read from the row.
		/// </summary>
		private PupilDataImportGroup parentGroup		= null;
		#endregion

		#region Public Properties

		public int ParentGroupId
		{
			get { return parentGroupId.Value; }
			set { parentGroupId.Value = value; }
		}

		public PupilDataImportGroup ParentGroup
		{
			get { return parentGroup; }
			set { parentGroup = value; }
		}

		public PupilDataImportGroups SubGroups
		{
			get { return subGroups; }
			set { subGroups = value; }
		}

		public int GroupId
		{
			get { return groupId.Value; }
			set { groupId.Value = value; }
		}

		public string GroupName
		{
			get { return groupName.Value; }
			set { groupName.Value = value; }
		}

		public bool Selected
		{
			get { return selected.Value; }
			set { selected.Value = value; }
		}

		public bool Exclude
		{
			get { return exclude.Value; }
			set { exclude.Value = value; }
		}

		public int PersonId
		{
			get { return personId.Value; }
			set { personId.Value = value; }
		}

		public string GroupCode
		{
			get { return groupCode.Value; }
			set { groupCode.Value = value; }
		}

		public string GroupTypeCode
		{
			get { return groupTypeCode.Value; }
			set { groupTypeCode.Value = value; }
		}

		public IntegerAttribute ParentGroupIdAttribute
		{
			get	{ return parentGroupId; }
		}

		public IntegerAttribute GroupIdAttribute
		{
			get	{ return groupId; }
		}

		public StringAttribute GroupNameAttribute
		{
			get	{ return groupName; }
		}

		public BoolAttribute SelectedAttribute
		{
			get	{ return selected; }
		}

		public IntegerAttribute PersonIdAttribute
		{
			get	{ return personId; }
		}

		public StringAttribute GroupCodeAttribute
		{
			get	{ return groupCode; }
		}

		public StringAttribute GroupTypeCodeAttribute
		{
			get	{ return groupTypeCode; }
		}

		#endregion

		#region Constructors

		public PupilDataImportGroup()
		{
		}

		public PupilDataImportGroup(DataRow dataRow, DataColumnCollection dataColumns)
		{
			Populate(dataRow, dataColumns);
		}

		public PupilDataImportGroup(DataRow dataRow, DataRowCollection dataRowSubGroups)
		{
			Populate(dataRow, dataRowSubGroups);
		}

		public PupilDataImportGroup(PupilDataImportGroup parent, DataRow dataRow)
		{
			parentGroup = parent;
			Populate(dataRow);
		}

		public PupilDataImportGroup(DataRow dataRow)
		{
			Populate(dataRow);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// dataColumns is not used; populateAttributes looks up each column by its name.
		/// </summary>
		public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
		{
			populateAttributes(dataRow);

			ClearChangeFlags();
		}

		/// <summary>
		/// Binds this node, then adds one child per subgroup row; each child clears its own flags,
		/// and this node's flags are cleared last.
		/// </summary>
		public void Populate(DataRow dataRow, DataRowCollection dataRowSubGroups)
		{
			populateAttributes(dataRow);
			subGroups.Populate(dataRowSubGroups);
			ClearChangeFlags();
		}

		public void Populate(DataRow dataRow)
		{
			populateAttributes(dataRow);

			ClearChangeFlags();
		}
		
		/// <summary>
		/// Binds the "code" column into groupCode. The row must contain all eight of these columns,
		/// because each one is looked up by name.
		/// </summary>
		private void populateAttributes(DataRow dataRow)
		{
			SqlBinding.BindAttribute(dataRow, "parent_group_id", parentGroupId);
			SqlBinding.BindAttribute(dataRow, "group_id", groupId);
			SqlBinding.BindAttribute(dataRow, "group_name", groupName);
			SqlBinding.BindAttribute(dataRow, "code", groupCode);
			SqlBinding.BindAttribute(dataRow, "selected", selected);
			SqlBinding.BindAttribute(dataRow, "exclude", exclude);
			SqlBinding.BindAttribute(dataRow, "person_id", personId);
			SqlBinding.BindAttribute(dataRow, "group_type_code", groupTypeCode);
		}

		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		public bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}

		/// <summary>
		/// Only looks at the subgroups when this node's own attributes are unchanged, so a change
		/// at either level makes the result true.
		/// </summary>
		public bool Changed()
		{
			bool changed = AbstractAttribute.Changed(this);
			if (!changed && SubGroups.Value.Count > 0)
			{
				changed = SubGroups.Changed();
			}
			return changed;
		}

		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		public bool Contains(PupilDataImportGroup subgrp)
		{
			return Contains(subgrp.GroupId);
		}

		/// <summary>
		/// Starts true only if there are subgroups, then takes the result of each comparison and
		/// stops at the first match. For example, with subgroup ids 4 and 7 and a search for 7, it
		/// returns true; a search for 9 leaves false from the last comparison; with no subgroups it
		/// returns false.
		/// </summary>
		public bool Contains(int subgroupId)
		{
			bool result = subGroups.Value.Count > 0;
			if (result)
			{
				foreach (PupilDataImportGroup subgroup in subGroups.Value)
				{
					if (result = (subgroup.GroupId == subgroupId))
					{
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The exclude flag is passed as a plain value while the other fields are passed as
		/// attributes. The order (id, exclude, parent id, type code, code) matches
		/// GetSaveXMLColumnNames.
		/// </summary>
		public void BuildSelectedGroupXML(DatabaseXMLParameter xmlParameter)
		{
			if (!this.Selected) return;

			//'selected' should always be true at this point
			xmlParameter.AppendData(groupId, exclude.Value, parentGroupId, groupTypeCode, groupCode);
		}

        public void BuildSelectedGroupWithTypeXML(DatabaseXMLParameter xmlParameter)
        {
            if (!this.Selected) return;

            //'selected' should always be true at this point
            xmlParameter.AppendData(groupId, exclude.Value, parentGroupId, groupTypeCode, groupCode);
        }
        /// <summary>
        /// Same as the overload above, but the caller's typeCode replaces this node's own group
        /// type code in the output.
        /// </summary>
        public void BuildSelectedGroupWithTypeXML(DatabaseXMLParameter xmlParameter, string typeCode)
		{
			if (!this.Selected) return;

			//'selected' should always be true at this point
            xmlParameter.AppendData(groupId, exclude.Value, parentGroupId, typeCode, groupCode);
		}
		/// <summary>
		/// Descends through the subgroups of a selected node so that only leaf nodes emit XML. A
		/// child still emits only if it is Selected itself, and a selected node that has subgroups
		/// writes nothing for itself.
		/// </summary>
		public void BuildSelectedFilterGroupXML(DatabaseXMLParameter xmlParameter, string typeCode)
		{
			if (!this.Selected) return;

			//'selected' should always be true at this point
			if (subGroups != null && subGroups.Value.Count > 0)
			{	//subGroup is selected too
				foreach (PupilDataImportGroup pupilDataImportGroup in subGroups.Value)
				{
					pupilDataImportGroup.BuildSelectedFilterGroupXML(xmlParameter, typeCode);
				}
			}
			else
			{
                BuildSelectedGroupWithTypeXML(xmlParameter, typeCode);
			}
		}

		public static string[] GetSaveXMLColumnNames()
		{
			return new string[] { "group_id", "exclude", "parent_group_id", "type_code", "group_code" };
		}

		/// <summary>
		/// Adds the selected descendants of this node, at any depth, to the caller's list; this
		/// node itself is not added.
		/// </summary>
		public void GetSelectedSubGroups(PupilDataImportGroups groups)
		{
			subGroups.AppendSelectedGroups(groups);
		}

		#endregion
	}
}
