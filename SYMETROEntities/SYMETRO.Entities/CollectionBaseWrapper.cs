using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A lookup collection holding the items of any other collection (the same item objects).
	/// </summary>
	public class CollectionBaseWrapper : AbstractCollection
	{
		public CollectionBaseWrapper(IEnumerable items)
		{
			if (items != null)
				foreach (object item in items)
					List.Add(item);
		}
	}
}
