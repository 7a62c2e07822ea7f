/*
 * Holds a support unit's telephone number, main contact, e-mail and web address as length-limited,
 * change-tracked string attributes, loaded from a DataRow or copied from another instance. Each
 * constructor runs the parameterless one, which builds the attribute collection and adds an e-mail
 * format check to the e-mail attribute's validation. Changed, UndoChanges and ClearChangeFlag act
 * on every attribute in that collection, and Validate collects failures into a new list.
 */
using System;
using System.Data;
using SYMETRO.Entities;
using System.Text.RegularExpressions;

namespace SYMETRO.Entities {
    public class SupportUnitCommunication {
        protected AttributesCollection attributes;
        private StringAttribute telephoneNumber = new StringAttribute(0, 20, InformationDomainEnum.Default);
        /// <summary>
        /// The main contact holds at most 100 characters, and the web address at most 200.
        /// </summary>
        private StringAttribute mainContact = new StringAttribute(0, 100, InformationDomainEnum.Default);
        private StringAttribute emailAddress = new StringAttribute(0, 100, InformationDomainEnum.Default);
        private StringAttribute webAddress = new StringAttribute(0, 200, InformationDomainEnum.Default);

        public SupportUnitCommunication() {

            attributes = new AttributesCollection( this );
            // Because this runs in the constructor every other constructor chains to, every
            // instance gets the e-mail check.
            EmailAddressAttribute.ValidationDelegate += new Valid(EmailAddressValid);
        }

        public SupportUnitCommunication(DataRow row) : this() {
            Load(row);
        }

        public void Load(DataRow row) {
            SqlBinding.BindAttribute(row, "telephone_number", telephoneNumber);
            SqlBinding.BindAttribute(row, "main_contact", mainContact);
            SqlBinding.BindAttribute(row, "email_address", emailAddress); 
            SqlBinding.BindAttribute(row, "web_address", webAddress);
            // After binding the row, flags are reset so loaded values are not reported as edits.
            ClearChangeFlag();
        }

        public SupportUnitCommunication(SupportUnitCommunication communicationInfoSet)
            : this() {
            // The copy goes through the property setters, and no flag clearing follows, unlike
            // Load.
            Assign(communicationInfoSet);
        }

        public virtual void ClearChangeFlag() {
            foreach (AbstractAttribute attribute in Attributes) {
                attribute.ClearChangeFlag();
            }
        }

        public StringAttribute TelephoneNumberAttribute {
            get { return telephoneNumber; }
        }

        public StringAttribute MainContactAttribute {
            get { return mainContact; }
        }

        public StringAttribute EmailAddressAttribute {
            get { return emailAddress; }
        }

        public StringAttribute WebAddressAttribute {
            get { return webAddress; }
        }

        public string TelephoneNumber {
            get { return telephoneNumber.Value; }
            set { telephoneNumber.Value = value; }
        }

        public string MainContact {
            get { return mainContact.Value; }
            set { mainContact.Value = value; }
        }

        public string EmailAddress {
            get { return emailAddress.Value; }
            set { emailAddress.Value = value; }
        }

        public string WebAddress {
            get { return webAddress.Value; }
            set { webAddress.Value = value; }
        }

        public void Assign(SupportUnitCommunication communicationInfoSet) {
            TelephoneNumber = communicationInfoSet.TelephoneNumber;
            MainContact = communicationInfoSet.MainContact;
            EmailAddress = communicationInfoSet.EmailAddress;
            WebAddress = communicationInfoSet.WebAddress;
        }
        public AttributesCollection Attributes {
            get { return attributes; }
        }

        private bool EmailAddressValid() {
            // An empty or blank address passes only while the e-mail attribute's minimum length is
            // 0, as it is declared here.
            if ("" == EmailAddress.Trim()) {
                return EmailAddressAttribute.MinLength == 0;
            }
            Regex validator = new Regex(@"^.+@.+\..+$");
            if (validator.IsMatch(EmailAddress)) {
                return true;
            } else {
                // The failure message is set only on a format mismatch.
                EmailAddressAttribute.ValidationFailureDescription = "Invalid E-Mail address format";
            }

            return false;
        }

        public bool Changed() {
            bool doesHaveChanges = false;
            foreach (AbstractAttribute atr in Attributes) {
                // Once a changed attribute is found, the short-circuit skips the remaining Changed
                // calls, though the loop still runs to the end.
                doesHaveChanges = doesHaveChanges || atr.Changed();
            }
            return doesHaveChanges;
        }

        public void UndoChanges() {
            foreach (AbstractAttribute atr in Attributes) {
                atr.UndoChanges();
            }
        }
        public ValidationErrors Validate() {
            // A fresh error list is returned each time.
            ValidationErrors errors = new ValidationErrors();
            AbstractAttribute.Valid(this, errors);
            return errors;
        }


	}
}
