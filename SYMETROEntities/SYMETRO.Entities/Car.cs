using System;
using System.Xml;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Car class
	/// </summary>
	public class Car
	{
		private AttributesCollection attributes;
		internal CarState state;

		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.Car"/> class.
		/// </summary>
		public Car()
		{
			attributes = new AttributesCollection( this );
			// A Car built from a row is reset to Unchanged by ClearChangeFlag; a bare Car stays
			// New.
			state = CarState.New;

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.Car"/> class.
		/// </summary>
		/// <param name="row">The data row.</param>
		public Car( DataRow row ) : this()
		{
			// Missing ID columns default to 0, and missing text columns default to an empty
			// string.
			SqlBinding.BindAttribute( row, "vehicle_id", id, 0 );
			SqlBinding.BindAttribute( row, "person_id", personID, 0 );
			SqlBinding.BindAttribute( row, "driver_id", driverID, 0 );
			SqlBinding.BindAttribute( row, "model", model, "", "" );
			SqlBinding.BindAttribute( row, "colour", color, "", "" );
			SqlBinding.BindAttribute( row, "registration", registration, "", "" );

			ClearChangeFlag();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.Car"/> class.
		/// </summary>
		/// <param name="source">Car source.</param>
		public Car( Car source ) : this()
		{
			// The ID is copied too, so a copy saved as New would carry the source's ID.
			Attributes.CloneValues( source.Attributes );
			state = source.State;
		}

		/// <summary>
		/// Gets the ID attribute.
		/// </summary>
		/// <value>The ID attribute.</value>
		public IntegerAttribute IDAttribute
		{
			get{ return id; }
		}
		private IntegerAttribute id = new IntegerAttribute( InformationDomainEnum.VehicleInformationDomain );

		/// <summary>
		/// Gets the person ID attribute.
		/// </summary>
		/// <value>The person ID attribute.</value>
		public IntegerAttribute PersonIDAttribute
		{
			get{ return personID; }
		}
		private IntegerAttribute personID = new IntegerAttribute( 0, InformationDomainEnum.VehicleInformationDomain );

		/// <summary>
		/// Gets the driver ID attribute.
		/// </summary>
		/// <value>The driver ID attribute.</value>
		public IntegerAttribute DriverIDAttribute
		{
			get{ return driverID; }
		}
		private IntegerAttribute driverID = new IntegerAttribute( 0, InformationDomainEnum.VehicleInformationDomain );

		/// <summary>
		/// Gets the model attribute.
		/// </summary>
		/// <value>The model attribute.</value>
		public StringAttribute ModelAttribute
		{
			get{ return model; }
		}
		private StringAttribute model = new StringAttribute( 0, 32, InformationDomainEnum.VehicleInformationDomain );

		/// <summary>
		/// Gets the color attribute.
		/// </summary>
		/// <value>The color attribute.</value>
		public StringAttribute ColorAttribute
		{
			get{ return color; }
		}
		private StringAttribute color = new StringAttribute( 0, 32, InformationDomainEnum.VehicleInformationDomain );

		/// <summary>
		/// Gets the registration attribute.
		/// </summary>
		/// <value>The registration attribute.</value>
		public StringAttribute RegistrationAttribute
		{
			get{ return registration; }
		}
		/// <summary>
		/// The registration needs at least one character, while model and colour may be empty.
		/// </summary>
		private StringAttribute registration = new StringAttribute( 1, 12, InformationDomainEnum.VehicleInformationDomain );

		/// <summary>
		/// Gets the car ID.
		/// </summary>
		/// <value>The car ID.</value>
		public int ID
		{
			get{ return id.Value; }
		}

		/// <summary>
		/// Gets the car owner's person ID.
		/// </summary>
		/// <value>The ID of the person who owns the car.</value>
		public int PersonID
		{
			get{ return personID.Value; }
		}

		/// <summary>
		/// Gets the car driver's person ID.
		/// </summary>
		/// <value>The ID of the person who drives the car.</value>
		public int DriverID
		{
			get{ return driverID.Value; }
		}

		/// <summary>
		/// Gets the model.
		/// </summary>
		/// <value>The model.</value>
		public string Model
		{
			get{ return model.Value; }
		}

		/// <summary>
		/// Gets the color.
		/// </summary>
		/// <value>The color.</value>
		public string Color
		{
			get{ return color.Value; }
		}

		/// <summary>
		/// Gets the registration.
		/// </summary>
		/// <value>The registration.</value>
		public string Registration
		{
			get{ return registration.Value; }
		}

		/// <summary>
		/// Gets the attributes collection.
		/// </summary>
		/// <value>The attributes collection.</value>
		public AttributesCollection Attributes
		{
			get{ return attributes; }
		}

		/// <summary>
		/// Clears the change flag.
		/// </summary>
		public virtual void ClearChangeFlag()
		{
			foreach( AbstractAttribute attribute in Attributes )
				attribute.ClearChangeFlag();
			// Unlike Address, clearing the flags here also resets the state to Unchanged.
			state = CarState.Unchanged;
		}

		/// <summary>
		/// Gets or sets the state of the car.
		/// </summary>
		/// <value>The state of the car.</value>
		public virtual CarState State
		{
			get 
			{
				// An explicit non-Unchanged state wins; otherwise any changed attribute reports
				// Updated.
				if( CarState.Unchanged != state )
					return state;
				
				foreach( AbstractAttribute attribute in Attributes )
					if( attribute.Changed() )
						return CarState.Updated;
					
				return state;
			}
			set{ state = value; }
		}

		/// <summary>
		/// String representation of State.
		/// </summary>
		/// <returns>String indicating State value.</returns>
		/// <remarks>This method allow the CarState value to be represented in an XML file.</remarks>
		protected string StateToString()
		{
			switch( State )
			{
				// An Attached car is written with status "L"; Unchanged gives an empty status.
				case CarState.Attached: return "L";
				case CarState.Deleted: return "D";
				case CarState.New: return "I";
				case CarState.Updated: return "U";
			}
			return "";
		}
		
		/// <summary>
		/// Delete this Car.
		/// </summary>
		public void Delete()
		{
			state = CarState.Deleted;
		}

		/// <summary>
		/// Returns an XML representation of this Car.
		/// </summary>
		/// <param name="document">The parent XML document.</param>
		/// <returns>An XML element representing this Car.</returns>
		public virtual XmlElement ToXml( XmlDocument document )
		{
			XmlElement carElement = document.CreateElement( "car" );
			XmlElement element = null;
			
			// vehicle_id
			element = document.CreateElement( "vehicle_id" );
			element.InnerText = ID.ToString();
			carElement.AppendChild( element );
			
			// person_id
			element = document.CreateElement( "person_id" );
			element.InnerText = PersonID.ToString();
			carElement.AppendChild( element );
			
			// driver_id
			element = document.CreateElement( "driver_id" );
			element.InnerText = DriverID.ToString();
			carElement.AppendChild( element );
			
			// model
			element = document.CreateElement( "model" );
			element.InnerText = Model;
			carElement.AppendChild( element );
			
			// color
			element = document.CreateElement( "colour" );
			element.InnerText = Color;
			carElement.AppendChild( element );
			
			// registration
			element = document.CreateElement( "registration" );
			element.InnerText = Registration;
			carElement.AppendChild( element );

			element = document.CreateElement("status");
			element.InnerText = StateToString();
			carElement.AppendChild(element);

			return carElement;
		}

		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns><see cref="ValidationErrors"/>collection of errors.</returns>
		public ValidationErrors Validate()
		{
			ValidationErrors errors = new ValidationErrors();

			foreach( AbstractAttribute attribute in Attributes )
				if( ! attribute.Valid() )
					errors.Add( new ValidationError( string.Format( attribute.ValidationFailureDescription, Attributes.GetName( attribute ))));
			
			return errors;
		}
	}
}
