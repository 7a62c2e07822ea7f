/*
 * Fixed two-entry yes/no lookup built in code, not loaded from a query. It creates an in-memory
 * DataTable with lookup-style columns, adds a Yes row and a No row, and wraps each row in a
 * YesNoStatusIndicator.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	public class YesNoStatusIndicators : ExtendedDataLookups
	{
		public YesNoStatusIndicators()
		{
			DataTable table=new DataTable();
			table.Columns.Add("id",typeof(Int32));
			table.Columns.Add("code",typeof(string));
			table.Columns.Add("description",typeof(string));
			table.Columns.Add("active",typeof(bool));
			table.Columns.Add("external_code",typeof(string));
			table.Columns.Add("display_order",typeof(int));
			table.Columns.Add("category_code",typeof(string));
			table.Columns.Add("category_description",typeof(string));
			table.Columns.Add("category_active",typeof(bool));
			table.Columns.Add("system",typeof(bool));

			//Create rows
            table.Rows.Add(new object[] { 1, "1", "Yes", true, "", 1, "", "", true, false });
            // The values are matched to the columns by position, so they must follow the column
            // order above. Yes has id 1 and code "1", No has id 2 and code "0", and their display
            // orders are 1 and 2.
            table.Rows.Add(new object[] { 2, "0", "No", true, "", 2, "", "", true, false });

			//Add rows into collection
            Add(new YesNoStatusIndicator(table.Rows[0]));			
            Add(new YesNoStatusIndicator(table.Rows[1]));
		}
	}
}
