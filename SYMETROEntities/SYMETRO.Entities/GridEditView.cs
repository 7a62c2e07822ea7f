using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A list edited in a grid, which names the grid's columns.
	/// </summary>
	public interface IGridEditView
	{
		GridEditViewColumns GetGridColumns();
	}

	/// <summary>
	/// A grid column: its header, and the item's property and attribute it shows.
	/// </summary>
	public class GridEditViewColumn
	{
		public GridEditViewColumn(string header, string propertyName, string attributeName)
		{
			Header = header;
			PropertyName = propertyName;
			AttributeName = attributeName;
		}

		public string Header { get; private set; }

		public string PropertyName { get; private set; }

		public string AttributeName { get; private set; }
	}

	/// <summary>
	/// The columns of a grid, in display order.
	/// </summary>
	public class GridEditViewColumns : CollectionBase
	{
		public void Add(GridEditViewColumn column)
		{
			List.Add(column);
		}
	}
}
