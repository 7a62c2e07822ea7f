using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Student Doctor class - extends Person class and
	/// is a generic class to store the information regarding 
	/// student's doctor/doctors.
	/// </summary>
	public class StudentDoctor : Person
	{
		/// <summary>
		/// The address is limited to at most 200 characters and is filed under the student medical
		/// details domain, not the Person domains.
		/// </summary>
		private	StringAttribute address = new StringAttribute(0,200, InformationDomainEnum.StudentMedicalDetails);

		public StudentDoctor ()
		{

		}

		/// <summary>
		/// Populates this object from a DataRow.
		/// </summary>
		protected override void doPopulate(DataRow basicRow)
		{
			// The base Person fields are bound first, so the row must also carry the columns that
			// Person expects as well as "Address".
			base.doPopulate (basicRow);
			SqlBinding.BindAttribute (basicRow, "Address", address);
		}

		public string Address
		{
			get
			{
				return address.Value;
			}
			set
			{
				address.Value = value;
			}
		}

		public StringAttribute AddressAttribute
		{
			get
			{
				return address;
			}
		}

	}


	/// <summary>
	/// Collection of StudentDoctor objects
	/// </summary>
	public class StudentDoctors : CollectionBase
	{
		public StudentDoctors ()
		{}

		/// <summary>
		/// Adds a StudentDoctor to the collection.
		/// <param name="doc"> StudentDoctor object to be added</param>
		/// </summary>
		public void Add (StudentDoctor doc)
		{
			List.Add (doc);
		}

		/// <summary>
		///	Remove a StudentDoctor object from the collection based on its index into 
		/// the collection.
		///	
		/// <param name="index">The index of the StudentDoctor to be removed </param>
		/// </summary>
		public void Remove (int index)
		{
			// An index outside 0..Count-1 is ignored silently, so removing from an empty
			// collection does nothing.
			if (index <= Count - 1 && index >= 0)
				List.RemoveAt (index);
		}
 
		/// <summary>
		/// Return the element of the collection based on the specified index.
		/// <param name="index"> element index.</param>
		/// <returns> StudentDoctor object.</returns>
		/// </summary>
		public StudentDoctor Item (int index)
		{
			// Uses "as", so a non-StudentDoctor entry comes back as null, while an out-of-range
			// index still throws.
			return List[index] as StudentDoctor;
		}
 
	}
}
