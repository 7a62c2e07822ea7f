using System;
using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
    /// <summary>
    /// A collection of addresses.
    /// </summary>
    public class AddressCollection : System.Collections.CollectionBase, IAddressCollection
    {
        private InformationDomainEnum informationDomain;

        /// <summary>
        /// Creates an AddressCollection.
        /// </summary>
        public AddressCollection()
            : this(InformationDomainEnum.AddressInformationDomain)
        {
        }

        /// <summary>
        /// Creates an AddressCollection.
        /// </summary>
        /// <param name="informationDomain">The information domain.</param>
        public AddressCollection(InformationDomainEnum informationDomain)
        {
            this.informationDomain = informationDomain;
        }

        /// <summary>
        /// Add the specified item.
        /// </summary>
        /// <param name="item">An address.</param>
        /// <returns>Index where the address was added.</returns>
        public int Add(Address item)
        {
            return List.Add(item);
        }

        /// <summary>
        /// Adds the specified collection.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public void Add(AddressCollection collection)
        {
            foreach (Address item in collection)
                Add(item);
         }

		/// <summary>
		/// Adds the unique items.
		/// </summary>
		/// <param name="collection">The collection.</param>
		public void AddUnique( AddressCollection collection )
		{
			// Each incoming address is compared against the current list, including addresses
			// added earlier in the same call.
			foreach (Address newAddress in collection)
            {
                bool alreadyExists = false;
				foreach( Address address in List )
                {
                    // Reset on every comparison, so only a match on the final inner pass, or a
                    // break, survives the loop.
                    alreadyExists = false;

                    // Addresses with no UPRN on either side are never treated as duplicates, so
                    // they are always added.
                    if ((!newAddress.UPRNAttribute.IsNull) && (newAddress.UPRN.Trim().Length > 0) && 
						(!address.UPRNAttribute.IsNull) && (address.UPRN.Trim().Length > 0)) 
					{
                        string newUPRN = "";
                        if (!newAddress.UPRNAttribute.IsNull)
                            newUPRN = newAddress.UPRN.Trim();

                        string uPRN = "";
                        if (!address.UPRNAttribute.IsNull)
                            uPRN = address.UPRN.Trim();

						alreadyExists = ( newUPRN.Length > 0 && uPRN.Length > 0 && newUPRN == uPRN );

						// Only check remainder of address, when the UPRNs match
						if( alreadyExists )
						{
                        // Matching UPRNs are not enough on their own; postcode, house name, house
                        // number, apartment and street must also match, ignoring case and
                        // surrounding spaces.
                        if (string.Compare(newAddress.Postcode.Trim(), address.Postcode.Trim(), true) == 0 &&
                            string.Compare(newAddress.HouseName.Trim(), address.HouseName.Trim(), true) == 0 &&
                            string.Compare(newAddress.HouseNumber.Trim(), address.HouseNumber.Trim(), true) == 0 &&
                            string.Compare(newAddress.Apartment.Trim(), address.Apartment.Trim(), true) == 0 &&
                            string.Compare(newAddress.Street.Trim(), address.Street.Trim(), true) == 0 )
							{
                            alreadyExists = true;
                            break;
							}
							alreadyExists = false;
						}
                    }
                }
                // When an incoming address is added, the same object is shared, not copied.
                if (!alreadyExists)
                    Add(newAddress);
            }
		}

        /// <summary>
        /// Insert the specified item into the collection.
        /// </summary>
        /// <param name="index">Index to use for the insert.</param>
        /// <param name="item">An address.</param>
        public void Insert(int index, Address item)
        {
            List.Insert(index, item);
        }

        /// <summary>
        /// Remove the specified item from the collection.
        /// </summary>
        /// <param name="item">An address.</param>
        public void Remove(Address item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// Get the index that the specified item was added to.
        /// </summary>
        /// <param name="item">An address.</param>
        /// <returns>Index.</returns>
        public int IndexOf(Address item)
        {
            return List.IndexOf(item);
        }

        /// <summary>
        /// Get the idnex where the specified ID is at.
        /// </summary>
        /// <param name="addressID">The address ID.</param>
        /// <returns>Index.</returns>
        public int IndexOf(int addressID)
        {
            // Returns the first match, or -1 when no address has that ID.
            for (int i = 0; i < this.Count; i++)
                if (addressID == this[i].ID)
                    return i;
            return -1;
        }

        /// <summary>
        /// Does the collection contain the specified item.
        /// </summary>
        /// <param name="item">An address.</param>
        /// <returns>True if the collection contains the specified item, otherwise false.</returns>
        public bool Contains(Address item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">Array of Address objects.</param>
        /// <param name="index">Index where the first entry is to start.</param>
        public void CopyTo(Address[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Delete entry.
        /// </summary>
        /// <param name="item">Address.</param>
        public void Delete(Address item)
        {
            // A New address was never saved, so it is simply removed; saved ones are marked
            // Deleted so the save sends a delete.
            if (AddressState.New == item.State)
                Remove(item);
            else
                item.Delete();
        }

        /// <summary>
        /// <see cref="Address"/>Enumerator.
        /// </summary>
        public Address this[int index]
        {
            get { return List[index] as Address; }
        }

        /// <summary>
        /// State of collection.
        /// </summary>
        public AddressState State
        {
            get
            {
                // Any address that is not Unchanged, including Deleted, makes the whole collection
                // Updated.
                foreach (Address address in this)
                    if (AddressState.Unchanged != address.State)
                        return AddressState.Updated;
                return AddressState.Unchanged;
            }
        }

		/// <summary>
		/// Load a addresses from a table.
		/// </summary>
		/// <param name="table">Table containing address details.</param>
        public void Load(DataTable table)
        {
			// Existing entries are discarded, including pending new or deleted ones.
			Clear();

            foreach (DataRow datarow in table.Rows)
                Add(new Address(informationDomain, datarow));
        }

        /// <summary>
        /// Gets the XML content used to save all addresses.
        /// </summary>
        /// <returns>
        /// The XML content.
        /// </returns>
        public string GetSaveXMLContent()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

            foreach (Address address in this)
                address.BuildAddressXML(xmlParameter);

			return xmlParameter.XMLContent(Address.GetFieldNames());
        }

		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns><see cref="ValidationErrors"/>collection of errors.</returns>
        public ValidationErrors Validate()
        {
            ValidationErrors errors = new ValidationErrors();

            // Only new or updated addresses are validated; unchanged and deleted ones are skipped.
            foreach (Address address in this)
                if (AddressState.Deleted != address.State && AddressState.Unchanged != address.State)
                    errors.Add(address.Validate());
            return errors;
        }

        /// <summary>
        /// These explicit interface members cast to Address and throw InvalidCastException for
        /// other IAddress types.
        /// </summary>
        int IAddressCollection.Add(IAddress item)
        {
            return Add((Address)item);
        }

        void IAddressCollection.Insert(int index, IAddress item)
        {
            Insert(index, (Address)item);
        }

        int IAddressCollection.IndexOf(IAddress item)
        {
            return IndexOf((Address)item);
        }

        int IAddressCollection.IndexOf(int addressID)
        {
            return IndexOf(addressID);
        }

        bool IAddressCollection.Contains(IAddress item)
        {
            return Contains((Address)item);
        }

        void IAddressCollection.Delete(IAddress item)
        {
            Delete((Address)item);
        }

        IAddress IAddressCollection.this[int index]
        {
            get { return this[index]; }
        }
    }
}
