/*
 * Declares the shape of an address: each part is available both as a plain value and as its
 * attribute object, alongside single-line and multi-line forms, reference numbers, a validation
 * lookup, a state and copy helpers. AddressState tracks an address's edit state, and
 * AddressTypeEnum distinguishes residential from business addresses.
 */
namespace SYMETRO.Entities
{
	/// <summary>
	///Indicates whether an address Exists , is a New or has been Deleted
	/// </summary>
	public enum AddressState
	{
		Unknown,
		Unchanged,
		New,
		Updated,
		Deleted 
	}

	public enum AddressTypeEnum
	{
		/// <summary>
		/// The explicit values fix the stored integers, so reordering these members does not change
		/// their meaning.
		/// </summary>
		Residential = 0,
		Business = 1
	}

	public interface IAddress
	{
		// Properties
		int ID {get;set;}
		string HouseNumber {get;set;}
		string HouseName {get;set;}
		string Apartment {get;set;}
		string Street {get;set;}
		string Town {get;set;}
		string PostTown {get;set;}
		string District {get;set;}
		string County {get;set;}
		string Postcode {get;set;}
		Country Country{get;set;}
		IntegerAttribute IDAttribute {get;}
		StringAttribute HouseNumberAttribute {get;}
		StringAttribute HouseNameAttribute {get;}
		StringAttribute ApartmentAttribute{get;}
		StringAttribute StreetAttribute{get;}
		StringAttribute TownAttribute {get;}
		StringAttribute PostTownAttribute {get;}
		StringAttribute DistrictAttribute {get;}
		StringAttribute CountyAttribute {get;}
		StringAttribute PostcodeAttribute {get;}
		/// <summary>
		/// Country is typed as Country on the value side, but its attribute is a general
		/// EntityAttribute.
		/// </summary>
		EntityAttribute CountryAttribute {get;}
		string[] MultiLineAddress{get;}
		string SingleLineAddress {get;}
		string UPRN {get;set;}
		string USRN {get;set;}
		string OSAPR {get;set;}
		string Easting {get;set;}
		string Northing {get;set;}
		CodeDescriptionEntity Validated {get;}
		EntityAttribute ValidatedAttribute {get;}
		bool IsBFPO {get;set;}
		AddressState AddressState {get;set;}
		bool AddressWasVerified {get;}

		//Methods
		IAddress DuplicateAddress(IAddress source);
		void Assign(IAddress source);
		int GetNextAddressId();
		
	}
}
