/*
 * Holds a list of PupilDataImportGroup nodes and builds the group tree from flat DataTables. A
 * child row joins a parent when its parent_group_id equals the parent's group_id. The three-table
 * Populate adds top-level groups with their subgroups and then attaches class rows under the
 * subgroups of the group named "Course". AddOtherSubgroups adds one more level under groups coded
 * PAB, AdminYear or UDF, so it needs those subgroups to be loaded first. The selection methods
 * flatten the tree, and Changed, Valid and UndoChanges combine the base list state with each
 * item's own.
 */
using System;
using System.Data;
using System.Linq;

namespace SYMETRO.Entities
{
    public class PupilDataImportGroups : ListAttribute
    {
        #region Constructors

        public PupilDataImportGroups() : base(InformationDomainEnum.None) { }

        #endregion 

        /// <summary>
        /// Supplies the list that the base class uses as Value; every Add below goes into this
        /// list.
        /// </summary>
        protected override System.Collections.IList createEmptyList()
        {
            return new System.Collections.ArrayList();
        }


        #region Public Methods
        public void Populate(DataRowCollection dataRows, DataColumnCollection dataColumns)
        {
            for (int i = 0; i < dataRows.Count; i++)
            {
                DataRow row = dataRows[i];
                Add(new PupilDataImportGroup(row, dataColumns));
            }
        }

        public void Populate(DataRowCollection dataRows)
        {
            for (int i = 0; i < dataRows.Count; i++)
            {
                DataRow row = dataRows[i];
                Add(new PupilDataImportGroup(row));
            }
        }

       /// <summary>
       /// For each group row, copies the subgroup rows whose parent_group_id equals that row's
       /// group_id into a table with the same schema. For example, group_id 12 gives the filter
       /// "parent_group_id = 12". Those rows become the group's children, and classes are attached
       /// once all groups are added.
       /// </summary>
       public void Populate(DataRowCollection dataRowsGroups, DataTable dataTableSubGroups, DataTable dataTableClasses)
       {
			for (int i = 0; i < dataRowsGroups.Count; i++)
            {
                DataRow row = dataRowsGroups[i];
				DataTable dataTable = new DataTable();
				// Clone copies only the schema, not the rows, so getFilteredRows can add rows
				// whose ItemArray matches column for column.
				dataTable = dataTableSubGroups.Clone();
				string rowFilter = "parent_group_id = " + row["group_id"].ToString();
				getFilteredRows(rowFilter, dataTableSubGroups, dataTable);				

				Add(new PupilDataImportGroup(row, dataTable.Rows));
            }
			AddClassesToCourses(dataTableClasses);
        }

        /// <summary>
        /// Flattens the tree in depth-first order: each selected node comes before its selected
        /// descendants. Selected descendants are included even when their parent is not selected.
        /// </summary>
        public PupilDataImportGroups GetSelectedGroups()
        {
            PupilDataImportGroups groups = new PupilDataImportGroups();
            foreach (PupilDataImportGroup pupilDataImportGroup in Value)
            {
                if (pupilDataImportGroup.Selected)
                {
                    groups.Add(pupilDataImportGroup);
                }
                pupilDataImportGroup.GetSelectedSubGroups(groups);
            }
            return groups;
        }

        public void AppendSelectedGroups(PupilDataImportGroups groups)
        {
            foreach (PupilDataImportGroup pupilDataImportGroup in Value)
            {
                if (pupilDataImportGroup.Selected)
                {
                    groups.Add(pupilDataImportGroup);
                }
                pupilDataImportGroup.GetSelectedSubGroups(groups);
            }
        }

        public void Add(PupilDataImportGroup instance)
        {
            Value.Add(instance);
        }
		
		#endregion
	
		/// <summary>
		/// Copies matching rows by value into selectedRows; selectedRows must have the same columns
		/// as allRows, or setting ItemArray fails.
		/// </summary>
		private void getFilteredRows(string rowFilter, DataTable allRows, DataTable selectedRows)
		{
			DataView dataViewChildren= new DataView(allRows);
			dataViewChildren.RowFilter = rowFilter;
			foreach (DataRowView childrow in dataViewChildren)
			{
				DataRow newRow = selectedRows.NewRow();
				newRow.ItemArray = childrow.Row.ItemArray;
				selectedRows.Rows.Add(newRow);
			}
		}

		public  void AddClassesToCourses(DataTable dataTableClasses)
		{	//get all courses items
			//n.b order of group values is set from the sp
		
			PupilDataImportGroup rootNode = new PupilDataImportGroup();

			// Takes the first top-level group whose name is exactly "Course". If there is none,
			// rootNode stays a new empty group and the loop below does nothing.
			foreach (PupilDataImportGroup pupilDataImportGroup in Value)
			{
				if(pupilDataImportGroup.GroupName == "Course")
				{
					rootNode = pupilDataImportGroup;
					break;
				}
			}//foreach
		
			//get subgrps for course (i.e classes)
			foreach (PupilDataImportGroup coursegroup in rootNode.SubGroups.Value)
			{
				DataTable dataTable = new DataTable();
				dataTable = dataTableClasses.Clone();
				string rowFilter = "parent_group_id = " + coursegroup.GroupId.ToString();
				getFilteredRows(rowFilter, dataTableClasses, dataTable);				
				
				//add to course subgroup
				coursegroup.SubGroups.Populate(dataTable.Rows);
			}
		}//AddClassesToCourses(DataTable dataTableClasses)

		public void AddOtherSubgroups(DataTable otherSubgroups)
		{	//get pastoralbehaviour item

			PupilDataImportGroup rootNode = new PupilDataImportGroup();

			foreach (PupilDataImportGroup pupilDataImportGroup in Value)
			{
				// Only the PAB code has trailing spaces trimmed; AdminYear and UDF must match
				// exactly.
				if(pupilDataImportGroup.GroupCode.TrimEnd() == "PAB" || 
                    pupilDataImportGroup.GroupCode == "AdminYear" ||
                    pupilDataImportGroup.GroupCode == "UDF")
				{
					foreach (PupilDataImportGroup subgrp in pupilDataImportGroup.SubGroups.Value)
					{
						DataTable dataTable = new DataTable();
						dataTable = otherSubgroups.Clone();
						string rowFilter = "parent_group_id = " + subgrp.GroupId.ToString();
						getFilteredRows(rowFilter, otherSubgroups, dataTable);				
					
						// Subgroups with no matching rows are left as they were, so no empty child
						// list is populated for them.
						if (dataTable.Rows.Count > 0)
						{
							//add to subgroup
							subgrp.SubGroups.Populate(dataTable.Rows);
						}
							
					}//for each behaviour category
				}
			}//foreach
		}

        /// <summary>
        /// Checks the base list first, then stops at the first item that reports a change, since
        /// the result cannot go back to false.
        /// </summary>
        public bool Changed()
        {
			bool changed = base.Changed();
			if (!changed)
			{
				foreach (PupilDataImportGroup item in this.Value)
				{
					changed = changed || item.Changed();
					if (changed)
						break;
				}
			}

			return changed;
        }

        /// <summary>
        /// Because &amp;&amp; short-circuits, items after the first invalid one are not validated.
        /// </summary>
        public override bool Valid()
        {
            bool result = true;
            foreach (PupilDataImportGroup instance in Value)
            {
                result = result && instance.Valid();
            }
            return result;
        }

        public override void UndoChanges()
        {
            base.UndoChanges();
            foreach (PupilDataImportGroup item in this.Value)
            {
                item.UndoChanges();
            }
        }

        #region Public Methods

        /// <summary>
        /// Visits only the top-level groups, and each of them writes a row only if it is Selected.
        /// Selected subgroups are not written here.
        /// </summary>
        public string GetSelectedGroupsXMLContent()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            foreach (PupilDataImportGroup pupilDataImportGroup in this.Value)
            {
                pupilDataImportGroup.BuildSelectedGroupXML(xmlParameter);
            }
            return xmlParameter.XMLContent(PupilDataImportGroup.GetSaveXMLColumnNames());
        }

        #endregion
    }
}
