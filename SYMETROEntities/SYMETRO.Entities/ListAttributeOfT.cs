using System;
using System.Collections;
using System.Collections.Generic;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A list attribute whose items are of one type.
	/// </summary>
	[Serializable]
	public abstract class ListAttribute<T> : ListAttribute
	{
		protected ListAttribute(InformationDomainEnum informationDomain) : base(informationDomain)
		{
		}

		protected override IList createEmptyList()
		{
			return new List<T>();
		}

		/// <summary>The items.</summary>
		protected List<T> List
		{
			get { return (List<T>)Value; }
		}
	}
}
