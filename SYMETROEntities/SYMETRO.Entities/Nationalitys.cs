#region Using directives

using System.Collections;

#endregion

namespace SYMETRO.Entities
{
	/// <summary>
	/// Nationalitys
	/// </summary>
	public class Nationalitys: CollectionBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Nationalitys"/> class. 
		/// </summary>
		public Nationalitys(){}

		/// <summary>
		/// Adds the specified nation.
		/// </summary>
		/// <param name="nation">The nation.</param>
		public void Add( Nationality nation)
		{
			List.Add( nation);
		}

		/// <summary>
		/// Removes the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public void Remove( int index)
		{
			// Indexes out of range are ignored and do not throw.
			if (index <= this.Count - 1 && index >= 0)
				List.RemoveAt(index);
		}

		/// <summary>
		/// Items the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public Nationality Item( int index)
		{
			return List[index] as Nationality;
		}
	}
}
