using System;
using System.Xml;
using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// CarCollection class.
	/// </summary>
	public class CarCollection : ListAttribute
	{
		/// <summary>
		/// Creates the empty list.
		/// </summary>
		/// <returns>An <see cref="IList"/></returns>
		protected override IList createEmptyList()
		{
			// A plain ArrayList holds the cars; the list is not typed, so Value can take other
			// objects.
			return new ArrayList();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.CarCollection"/> class.
		/// </summary>
		/// <param name="domain">Information domain.</param>
		public CarCollection( InformationDomainEnum domain ) : base( domain )
        {
        }
		/// <summary>
		/// Adds the specified item.
		/// </summary>
		/// <param name="item">The car.</param>
		/// <returns>Index where the address was added.</returns>
		public int Add( Car item )
		{
			return Value.Add( item );
		}

		/// <summary>
		/// Removes the specified item.
		/// </summary>
		/// <param name="item">The car.</param>
		public void Remove( Car item )
		{
			Value.Remove( item );
		}

		/// <summary>
		/// Indexes of.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>Index of match.</returns>
		public int IndexOf( Car item )
		{
			return Value.IndexOf( item );
		}

		/// <summary>
		/// Indexes of.
		/// </summary>
		/// <param name="carID">The car ID.</param>
		/// <returns>Index of match.</returns>
		public int IndexOf( int carID )
		{
			// Returns the index of the first car with that ID, found through the list, or -1.
			foreach( Car tmpCar in Value )
				if( carID == tmpCar.ID )
					return IndexOf( tmpCar );
			return -1;
		}

		/// <summary>
		/// Determines whether the specified item contains a car.
		/// </summary>
		/// <param name="item">The car.</param>
		/// <returns><c>true</c> if it contains the specified car; otherwise, <c>false</c>.</returns>
		public bool Contains( Car item )
		{
			return Value.Contains( item );
		}

		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name="array">Cars array.</param>
		/// <param name="index">Index to start copying from.</param>
		public void CopyTo( Car [] array, int index )
		{
			Value.CopyTo( array, index );
		}

		/// <summary>
		/// Loads the specified table.
		/// </summary>
		/// <param name="table">The table.</param>
		public void Load( DataTable table )
			{
			// Replaces the whole list, dropping unsaved new cars and pending deletions.
			Value.Clear();

			foreach( DataRow row in table.Rows )
				Add( new Car( row ));
		}

		/// <summary>
		/// Deletes the specified car.
		/// </summary>
		/// <param name="car">The car.</param>
		public void Delete( Car car)
		{
			// New and Attached cars are dropped from the list; other cars are kept but marked
			// Deleted for the save.
			if( CarState.New == car.State || CarState.Attached == car.State )
				Remove( car);
			else
				car.Delete();
		}

		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>The state.</value>
		public CarState State
		{
			get
			{
				foreach( Car car in Value )
					if( CarState.Unchanged != car.State )
						return CarState.Updated;
				return CarState.Unchanged;
			}
		}
		
		/// <summary>
		/// Generates the unique ID number.
		/// </summary>
		/// <returns>Unique ID.</returns>
		public int GenerateUniqueID()
		{
			// Searches downward from -1 for the first negative ID not in use; with -1 and -2
			// taken, it returns -3. Each step scans the whole list.
			for( int id = -1; id > int.MinValue; id-- )
				if( 0 > IndexOf( id ))
					return id;

			throw new Exception( "Unique car ID cannot be generated" );
		}
	
		/// <summary>
		/// Returns an XML representation of all contained cars.
		/// </summary>
		/// <param name="document">The parent XML document.</param>
		/// <returns>An XML element representing all cars.</returns>
		public XmlElement ToXml( XmlDocument document )
		{
			XmlElement carsElement = document.CreateElement( "cars" );
			
			// Only changed cars are written, so an empty "cars" element means nothing needs
			// saving.
			foreach( Car car in Value )
				if( CarState.Unchanged != car.State )
					carsElement.AppendChild( car.ToXml( document ));

			return carsElement;
		}

		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns><see cref="ValidationErrors"/>collection of errors.</returns>
		public ValidationErrors Validate()
		{
			ValidationErrors errors = new ValidationErrors();
 
			// Every car but a deleted one is validated, unchanged ones included.
			foreach( Car car in Value )
				if( CarState.Deleted != car.State )
					errors.Add( car.Validate() );
			
			return errors;
		}
	}
}
