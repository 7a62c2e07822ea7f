using System;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The delegate an EntityAttribute uses to reach the collection of its valid values.
	/// </summary>
	public delegate AbstractCollection AbstractCollectionReference();

	/// <summary>
	/// A list of entities, found by ID, code or description.
	/// </summary>
	[Serializable]
	public class AbstractCollection : CollectionBase, IIDCodeDescriptionEntityCollection
	{
		public void Add(IIDCodeDescriptionEntity item)
		{
			List.Add(item);
		}

		public void Remove(IIDCodeDescriptionEntity item)
		{
			List.Remove(item);
		}

		public IIDCodeDescriptionEntity Item(int index)
		{
			return (IIDCodeDescriptionEntity)List[index];
		}

		public IIDCodeDescriptionEntity ItemByIndex(int index)
		{
			return (IIDCodeDescriptionEntity)List[index];
		}

		/// <summary>The first item with the ID, or null.</summary>
		public IIDCodeDescriptionEntity ItemByID(int id)
		{
			foreach (IIDCodeDescriptionEntity item in List)
			{
				if (item.ID == id)
					return item;
			}
			return null;
		}

		/// <summary>The first item with the code, or null.</summary>
		public IIDCodeDescriptionEntity ItemByCode(string code)
		{
			foreach (IIDCodeDescriptionEntity item in List)
			{
				if (item.Code == code)
					return item;
			}
			return null;
		}

		/// <summary>The first item with the description, or null.</summary>
		public IIDCodeDescriptionEntity ItemByDescription(string description)
		{
			foreach (IIDCodeDescriptionEntity item in List)
			{
				if (item.Description == description)
					return item;
			}
			return null;
		}
	}
}
