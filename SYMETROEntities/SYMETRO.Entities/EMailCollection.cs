#region Using directives

using System;
using System.Collections;
using System.Data;
using System.Xml;

using SYMETRO.Data;

#endregion

namespace SYMETRO.Entities
{
	/// <summary>
	/// List of a person's e-mail addresses. It holds the rules that work across addresses: one main
	/// per location, one primary, and one fees-document address.
	/// </summary>
	public class EMailCollection: ListAttribute
	{
		private const string EMAIL_IS_PRIMARY = "T";

		/// <summary>
		/// Creates the empty list.
		/// </summary>
		/// <returns></returns>
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EMailCollection"/> class. 
		/// </summary>
		/// <param name="domain">The domain.</param>
		public EMailCollection(InformationDomainEnum domain):base(domain){}

		/// <summary>
		/// Initializes a new instance of the <see cref="EMailCollection"/> class. 
		/// </summary>
		/// <param name="domain">The domain.</param>
		/// <param name="table">The table.</param>
		public EMailCollection(InformationDomainEnum domain, DataTable table):base(domain)
		{Load(table, domain);}

		/// <summary>
		/// Adds the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public int Add(EMail item)
		{
			return this.Value.Add(item);
		}


		/// <summary>
		/// Removes the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		public void Remove(EMail item)
		{
			this.Value.Remove(item);
		}


		/// <summary>
		/// Indexes the of.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public int IndexOf(EMail item)
		{
			return this.Value.IndexOf(item);
		}
	
		/// <summary>
		/// Indexes the of.
		/// </summary>
		/// <param name="emailID">The email ID.</param>
		/// <returns></returns>
		public int IndexOf(int emailID)
		{
			foreach(EMail item in this.Value)
			{
				if(emailID == item.ID)
				{
					return this.Value.IndexOf(item);
				}
			}
			return -1;
		}

		/// <summary>
		/// Items the specified item index.
		/// </summary>
		/// <param name="itemIndex">Index of the item.</param>
		/// <returns></returns>
		public new EMail Item(int itemIndex)
		{
			return this.Value[itemIndex] as EMail;
		}
		
		/// <summary>
		/// Loads the specified table.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="domain">The domain.</param>
		public void Load( DataTable table, InformationDomainEnum domain)
		{
			this.Value.Clear();
			foreach (DataRow row in table.Rows)
			{
				// Domain is set before Populate, and Populate clears the change flags, so each
				// loaded row starts Unchanged.
				EMail newEmail = new EMail();
				newEmail.setInformationDomain(domain);
				newEmail.Populate( row);

				this.Add( newEmail);
			}
		}

        /// <summary>
		/// Loads the specified table.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="domain">The domain.</param>
		/// <param name="validateDomain">Whether to validate the e-mail domain.</param>
        public void Load(DataTable table, InformationDomainEnum domain, bool validateDomain)
		{
			this.Value.Clear();
			foreach (DataRow row in table.Rows)
			{
				EMail newEmail = new EMail();
				newEmail.setInformationDomain(domain);
				newEmail.Populate( row);
                // Set after Populate. ValidateDomain is not an attribute, so setting it here does
                // not mark the row as changed.
                newEmail.ValidateDomain = validateDomain;
				this.Add( newEmail);
			}
		}

		/// <summary>
		/// Loads the specified table.
		/// </summary>
		/// <param name="rows">The rows.</param>
		/// <param name="domain">The domain.</param>
		public void Load( DataRow[] rows, InformationDomainEnum domain)
		{
			this.Value.Clear();
			foreach (DataRow row in rows)
			{
				EMail newEmail = new EMail();
				newEmail.setInformationDomain(domain);
				newEmail.Populate( row);

				this.Add( newEmail);
			}
		}

		/// <summary>
		/// Loads the specified table.
		/// </summary>
		/// <param name="table">The table.</param>
		public void Load( DataTable table)
		{
			this.Value.Clear();
			foreach (DataRow row in table.Rows)
			{
				this.Add( new EMail( row));
			}
		}

		/// <summary>
		/// Deletes the specified e-mail.
		/// </summary>
		/// <param name="email">The e-mail.</param>
		public void Delete( EMail email)
		{
			// A New address has no stored row, so it is just removed from the list. Stored
			// addresses are only marked Deleted, so the save can send a "D" row.
			if (EMailState.New == email.State)
			{
				this.Remove(email);
			}
			else
			{
				email.Delete();
			}

		}
		
		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>The state.</value>
		public EMailState State
		{
			get
			{
				foreach (EMail itemEmail in this.Value)
				{
					if (EMailState.Unchanged != itemEmail.State)
					{
						return EMailState.Updated;
					}
				}
				return EMailState.Unchanged;
			}
		}

		/// <summary>
		/// Generates the unique ID.
		/// </summary>
		/// <returns></returns>
		public int GenerateUniqueID()
		{
			// New addresses get negative ids, counting down from -1 and skipping ids already in
			// use. Ids 0 and above are left to stored rows. The scan is linear for each candidate.
			for( int i = -1; i > Int32.MinValue; i--)
				if (this.IndexOf(i) < 0)
					return i;

			throw new Exception("Unique email ID cannot be generated");
		}

		/// <summary>
		/// Converts the collection to XML element.
		/// </summary>
		/// <param name="document">The document.</param>
		/// <returns></returns>
		public XmlElement ToXml( XmlDocument document)
		{
			XmlElement element;
		
			element = document.CreateElement("emails");

			foreach (EMail email in this.Value)
			{
				element.AppendChild( email.ToXml(document));
			}

			return element;
		}

		/// <summary>
		/// Gets the emails save XML.
		/// </summary>
		/// <returns></returns>
		public string GetEmailsSaveXML()
		{
			DatabaseXMLParameter xmlParameters = new DatabaseXMLParameter();
			foreach (EMail email in this.Value)
			{
				email.BuildEmailSaveXML( xmlParameters);
			}

			return xmlParameters.XMLContent( EMail.GetSaveXMLColumnNames());
		}

		/// <summary>
		/// Valids this instance.
		/// </summary>
		/// <returns></returns>
		public override bool Valid()
		{
			bool valid = true;
			ValidationErrors messages = new ValidationErrors();

			foreach (EMail email in this.Value)
			{
				// A deleted address is only removed by the save, so it is not checked.
				if (email.State != EMailState.Deleted)
					messages.Add(email.Validate());
				// Stops at the first address with errors and reports only that address's first
				// message.
				valid = messages.Count == 0;
				if (!valid)
				{
                    Cache.StatusMessage(messages.Item(0).Message, UserMessageEventEnum.Error);
					break;
				}
			}
			return valid;
		}
		
		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns></returns>
		public ValidationErrors Validate()
		{
			bool valid = true;
			ValidationErrors messages = new ValidationErrors();

			foreach (EMail email in this.Value)
			{
				if (email.State != EMailState.Deleted)
					messages.Add(email.Validate());
			}

			// Duplicate checks run only when every address is valid on its own, since they read
			// Main, Location and Primary without null checks on the outer address.
			if (messages.Count > 0)
			{
				return messages;
			}

			for( int i = 0; (valid) && (i < this.Value.Count); i++)
			{
				EMail email = this.Value[i] as EMail;
				if (email != null && email.State != EMailState.Deleted)
				{
					// Compares each live pair once (i < j). Deleted addresses are ignored on both
					// sides. The valid flag stops both loops after the first conflict is found.
					for( int j = i + 1; (valid) && (j < this.Value.Count);)
					{
						EMail loopEmail = this.Value[j++] as EMail;
						if (loopEmail != null && loopEmail.State != EMailState.Deleted)
						{
							//check main
							if (loopEmail.Main != null && loopEmail.Main.Code == "T" && email.Main.Code == loopEmail.Main.Code && email.Location.Code == loopEmail.Location.Code)
							{
								messages.Add( new ValidationError(string.Format("A {0} email is already set as main",
									loopEmail.Location.Description), "email.validateTelephone", email));
								valid = false;
							}
							//check primary
							if (loopEmail.Primary != null && loopEmail.Primary.Code == EMAIL_IS_PRIMARY && email.Primary.Code == loopEmail.Primary.Code)
							{
								messages.Add( new ValidationError(string.Format("An email is already set as primary"), "email.validateTelephone", email));
								valid = false;
							}
							//check use_for_fees documents
							if (loopEmail.UseForFeesDocuments && loopEmail.UseForFeesDocuments == email.UseForFeesDocuments)
							{
								messages.Add( new ValidationError(string.Format("An email is already set as 'use for Fees Documents'"), "email.validateTelephone", email));
								valid = false;
							}
						}
					}
				}
			}

			return messages;
		}

		/// <summary>
		/// Undoes the changes.
		/// </summary>
		public override void UndoChanges()
		{
			base.UndoChanges();

			foreach (EMail email in this.Value)
			{
				email.UndoChanges();
			}
		}

		/// <summary>
		/// Clears the change flags.
		/// </summary>
		public void ClearChangeFlags()
		{
			foreach (EMail email in this.Value)
			{
				email.ClearChangeFlags();
			}
		}

		/// <summary>
		/// Gets the primary email.
		/// </summary>
		/// <returns></returns>
		public EMail GetPrimaryEMail()
		{
			foreach (EMail email in this.Value)
			{
				// A deleted address is no primary.
				if (email.State != EMailState.Deleted && email.Primary.Code == EMAIL_IS_PRIMARY)
				{
					return email;
				}
			}

			return null;
		}

		/// <summary>
		/// Sets the primary email.
		/// </summary>
		/// <param name="primaryEMail">The primary E mail.</param>
		public void SetPrimaryEMail( EMail primaryEMail)
		{
			// The chosen address is set as primary even when it is not in this list or is marked
			// Deleted. Only the other live addresses are made non-primary.
			primaryEMail.SetPrimary();

			foreach (EMail email in this.Value)
			{
				if ((email.State != EMailState.Deleted) && (email != primaryEMail))
				{
					email.SetNonPrimary();
				}
			}
		}

		/// <summary>
		/// Clears the primary email.
		/// </summary>
		public void ClearPrimaryEMail()
		{
			foreach (EMail email in this.Value)
			{
				if ( email.State != EMailState.Deleted)
				{
					email.SetNonPrimary();
				}
			}
		}

		/// <summary>
		/// Replaces the invalid email char.
		/// </summary>
		public void ReplaceInvalidEmailChar()
		{
			foreach (EMail email in this.Value)
			{
				// Assigning through the attribute marks each address as changed whenever a
				// character is removed.
				email.AddressAttribute.Value = email.ReplaceInvalidChar(email.Address);
			}
		}
	}
}
