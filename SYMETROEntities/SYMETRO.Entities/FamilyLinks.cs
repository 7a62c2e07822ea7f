#region Using directives

using System;
using System.Collections;
using System.Data;

using SYMETRO.Entities;

#endregion

namespace SYMETRO.Entities
{
	/// <summary>
	/// Collection of family links.
	/// </summary>
	public class FamilyLinks : ListAttribute
	{
		/// <summary>
		/// Creates the empty list.
		/// </summary>
		/// <returns></returns>
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FamilyLinks"/> class. 
		/// </summary>
		public FamilyLinks():base(InformationDomainEnum.AtrMainPersonFamilyLink){}

		/// <summary>
		/// Initializes a new instance of the <see cref="FamilyLinks"/> class. 
		/// </summary>
		/// <param name="table">The table.</param>
		public FamilyLinks( DataTable table):base(InformationDomainEnum.AtrMainPersonFamilyLink)
		{
			// Rows are created with the collection's domain, which here is the family-link domain.
			this.Populate(table); 
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FamilyLinks"/> class. 
		/// </summary>
		/// <param name="infoDomain">The info domain.</param>
		public FamilyLinks(InformationDomainEnum infoDomain):base(infoDomain){}

		/// <summary>
		/// Initializes a new instance of the <see cref="FamilyLinks"/> class. 
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="infoDomain">The info domain.</param>
		public FamilyLinks( DataTable table, InformationDomainEnum infoDomain):base(infoDomain)
		{
			this.Populate(table);
		}

		/// <summary>
		/// Populates the specified table.
		/// </summary>
		/// <param name="table">The table.</param>
		public void Populate( DataTable table)
		{
			this.Value.Clear();
			foreach (DataRow row in table.Rows)
			{
				// Each link takes this collection's domain, not the FamilyLink default.
				this.Value.Add( new FamilyLink( row, this.InformationDomain));
			}
		}

		/// <summary>
		/// Adds the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		public void Add( FamilyLink item)
		{
			this.Value.Add( item);
		}

		/// <summary>
		/// Removes the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public void Remove( int index)
		{
			// Indexes out of range are ignored and do not throw.
			if (index >= 0 && index < this.Value.Count){this.Value.RemoveAt(index);}
		}

		/// <summary>
		/// Removes the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		public void Remove( FamilyLink item)
		{
			this.Value.Remove(item);
		}

		/// <summary>
		/// Items the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public new FamilyLink Item( int index)
		{
			// Throws for an index out of range, unlike Remove(int).
			return this.Value[index] as FamilyLink;
		}
	}
}
