using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Aggregate for student photos.
	/// </summary>
	public class StudentPhotos : ReadOnlyCollectionBase
	{
		/// <summary>
		/// Standard constructor for an empty list.
		/// </summary>
		public StudentPhotos()
			: base()
		{
		}

		/// <summary>
		/// Creates a copy of another collection.
		/// </summary>
		/// <param name="photoEntityCollection">Collection to be copied.</param>
		public StudentPhotos(ICollection photoEntityCollection)
		{
			if (photoEntityCollection == null)
			{
				throw new ArgumentNullException("photoEntityCollection");
			}

			// Items are copied, not shared; StudentPhoto is tested before the interfaces so
			// existing photos are copied directly.
			foreach (object thisEntity in photoEntityCollection)
			{
				if (thisEntity == null)
				{
					// A null item aborts construction and leaves the items already added in place.
					throw new ArgumentException("Can not add null value to collection.", "photoEntityCollection");
				}
				else if (thisEntity is StudentPhoto)
				{
					InnerList.Add(new StudentPhoto((StudentPhoto) thisEntity));
				}
				else if (thisEntity is IStudentSummary)
				{
					InnerList.Add(new StudentPhoto((IStudentSummary) thisEntity));
				}
				else if (thisEntity is IStudBasic)
				{
					InnerList.Add(new StudentPhoto((IStudBasic) thisEntity));
				}
				else
				{
					throw new ArgumentException(
						string.Format("The type {0} is not supported. Supported types are {1}, {2} and {3}.", 
							thisEntity.GetType().FullName, typeof(StudentPhoto).FullName, typeof(IStudentSummary).FullName, typeof(IStudBasic).FullName), "photoEntityCollection");
				}
			}
		}

		/// <summary>
		/// Populates the collection with records in a DataTable.
		/// </summary>
		/// <param name="data">Data.</param>
		public void Populate(DataTable data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			// Rows are appended to the existing items; the collection is not cleared first.
			foreach (DataRow row in data.Rows)
			{
				this.InnerList.Add(new StudentPhoto(row));
			}
		}

		/// <summary>
		/// Returns the student photo entity at the index.
		/// </summary>
		public StudentPhoto this[int index]
		{
			get
			{
				return (StudentPhoto) this.InnerList[index];
			}
		}

		/// <summary>
		/// Adds a photo to the collection.
		/// </summary>
		/// <param name="photo">Photo to add.</param>
		public void Add(StudentPhoto photo)
		{
			// No type or null check is made, unlike the copy constructor.
			this.InnerList.Add(photo);
		}
	}
}
