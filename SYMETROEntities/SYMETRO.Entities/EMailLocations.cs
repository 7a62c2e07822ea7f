/*
 * Turns database lookup rows into email location entries, each holding an id, code, description
 * and active flag, and gathers them into a collection that is filled from either a row collection
 * or a table's rows.
 */
#region Using directives

using System.Data;

using SYMETRO.Entities;

#endregion

namespace SYMETRO.Entities
{
	public class EmailLocation: AbstractDataLookup
	{
		public EmailLocation(DataRow datarow)
		{
			SqlBinding.BindAttribute( datarow, "lookup_value_id", this.id);
			SqlBinding.BindAttribute(datarow, "code", base.code);
			SqlBinding.BindAttribute(datarow, "description", base.description);
			SqlBinding.BindAttribute( datarow, "active", base.active);
		}
	}
	public class EmailLocations: AbstractCollection
	{
		/// <summary>
		/// Starts empty; entries are added afterwards through Add.
		/// </summary>
		public EmailLocations()
		{
		}

		public EmailLocations( DataRowCollection rows)
		{
			foreach (DataRow row in rows)
				this.Add( new EmailLocation( row));
		}

		public EmailLocations( DataTable table)
		{
			foreach (DataRow row in table.Rows)
				this.Add( new EmailLocation( row));
		}

		/// <summary>
		/// Takes only EmailLocation items before passing them to the base collection.
		/// </summary>
		public void Add( EmailLocation item)
		{
			base.Add( item);
		}
	}
}
