/*
 * Extends an address with its link to a person: residence ID, start and end dates, address type,
 * notes, cohabitees and person kind. It also adds a way to classify the residency as current,
 * future or past for a given date. IAddressCollection declares an enumerable list of addresses
 * that can be searched by item or by address ID, deleted from and validated as a whole.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Database.Utility.DatabaseXMLParameterisation;

namespace SYMETRO.Entities
{
	public enum ResidencyState
	{
		Current,
		Future,
		Past
	}

    public enum ResidencyStatus
	{
        Existing,
		New, 
		Deleted,
		Updated
	}

	/// <summary>
	/// Associates a person with an address.
	/// </summary>
	public interface IPersonAddress : IAddress
	{
		//Properties
		int ResidenceID {get;set;}
		DateTime StartDate {get; set;}
		DateTime EndDate {get; set;}
		AddressType AddressType {get; set;}
		string Notes {get; set;}
		IntegerAttribute ResidenceIDAttribute {get;}
		DateTimeAttribute StartDateAttribute {get;}
		DateTimeAttribute EndDateAttribute {get;}
		EntityAttribute AddressTypeAttribute {get;}
		StringAttribute NotesAttribute {get;}
		Cohabitees Cohabitees {get; set;}
		PersonType PersonType{get; set;}
        PersonSummary Person{get; set;}

		//Methods
		ResidencyState GetResidencyState(DateTime effectiveDate);
	}

    public enum PersonType
    {
        Student,
        Staff,
        Agent,
        Contact,
        BillPayer
    }

	public interface IAddressCollection : System.Collections.IEnumerable
	{
		int Add(IAddress item);
		void Insert(int index, IAddress item);
		int IndexOf(IAddress item);
        /// <summary>
        /// Lets a caller find an address by its ID when it holds no reference to the instance
        /// itself.
        /// </summary>
        int IndexOf(int addressID);
        bool Contains(IAddress item);
		void Delete(IAddress item);
		void Clear();
		ValidationErrors Validate();
		int Count {get;}
		IAddress this[int index] {get;}
	}
}
