/*
 * Holds a telephone, fax, e-mail and web address as length-limited, change-tracked string
 * attributes, loaded from a DataRow or copied from another instance. Every constructor runs the
 * parameterless one, which builds the attribute collection and hooks an e-mail format check into
 * the e-mail attribute's validation. Changed, UndoChanges and ClearChangeFlag all walk that
 * collection. Validate gathers failures into a new error list.
 */
using System;
using System.Data;
using SYMETRO.Entities;
using System.Text.RegularExpressions;

namespace SYMETRO.Entities
{
    public class ECommunication
    {
        protected AttributesCollection attributes;
        private StringAttribute telephoneNumber = new StringAttribute(0, 20, InformationDomainEnum.Default);
        private StringAttribute faxNumber = new StringAttribute(0, 20, InformationDomainEnum.Default);
        private StringAttribute emailAddress = new StringAttribute(0, 100, InformationDomainEnum.Default);
        private StringAttribute webAddress = new StringAttribute(0, 200, InformationDomainEnum.Default);

        public ECommunication()
        {

            attributes = new AttributesCollection( this );
            // Registering here means every instance, however it is built, checks the e-mail format
            // during validation.
            EmailAddressAttribute.ValidationDelegate += new Valid(EmailAddressValid);
        }

        public ECommunication(DataRow row) : this()
        {
            Load(row);
        }

        public void Load(DataRow row)
        {
            SqlBinding.BindAttribute(row, "telephone_number", telephoneNumber);
            SqlBinding.BindAttribute(row, "fax_number", faxNumber);
            SqlBinding.BindAttribute(row, "email_address", emailAddress); 
            SqlBinding.BindAttribute(row, "web_address", webAddress);
            // Clearing after binding keeps loaded values from counting as changes.
            ClearChangeFlag();
        }

        public ECommunication(ECommunication communicationInfoSet)
            : this()
        {
            // Values are copied through the property setters, and unlike Load no flag clearing
            // follows.
            Assign(communicationInfoSet);
        }

        public virtual void ClearChangeFlag()
        {
            foreach (AbstractAttribute attribute in Attributes)
            {
                attribute.ClearChangeFlag();
            }
        }

        public StringAttribute TelephoneNumberAttribute
        {
            get { return telephoneNumber; }
        }

        public StringAttribute FaxNumberAttribute
        {
            get { return faxNumber; }
        }

        public StringAttribute EmailAddressAttribute
        {
            get { return emailAddress; }
        }

        public StringAttribute WebAddressAttribute
        {
            get { return webAddress; }
        }

        public string TelephoneNumber
        {
            get { return telephoneNumber.Value; }
            set { telephoneNumber.Value = value; }
        }

        public string FaxNumber
        {
            get { return faxNumber.Value; }
            set { faxNumber.Value = value; }
        }

        public string EmailAddress
        {
            get { return emailAddress.Value; }
            set { emailAddress.Value = value; }
        }

        public string WebAddress
        {
            get { return webAddress.Value; }
            set { webAddress.Value = value; }
        }

        public void Assign(ECommunication communicationInfoSet)
        {
            TelephoneNumber = communicationInfoSet.TelephoneNumber;
            FaxNumber = communicationInfoSet.FaxNumber;
            EmailAddress = communicationInfoSet.EmailAddress;
            WebAddress = communicationInfoSet.WebAddress;
        }
        public AttributesCollection Attributes
        {
            get { return attributes; }
        }

        private bool EmailAddressValid()
        {
            // A blank or whitespace-only address is valid only when the attribute's minimum length
            // is 0, which it is as declared.
            if ("" == EmailAddress.Trim())
            {
                return EmailAddressAttribute.MinLength == 0;
            }
            Regex validator = new Regex(@"^.+@.+\..+$");
            if (validator.IsMatch(EmailAddress))
            {
                return true;
            }
            else
            {
                // A failure description is set only for a bad format; a blank address rejected by
                // minimum length gets none here.
                EmailAddressAttribute.ValidationFailureDescription = "Invalid E-Mail address format";
            }

            return false;
        }

        public bool Changed()
        {
            bool doesHaveChanges = false;
            foreach (AbstractAttribute atr in Attributes)
            {
                // The loop visits every attribute, but once a change is found the or
                // short-circuits and later Changed calls are skipped.
                doesHaveChanges = doesHaveChanges || atr.Changed();
            }
            return doesHaveChanges;
        }

        public void UndoChanges()
        {
            foreach (AbstractAttribute atr in Attributes)
            {
                atr.UndoChanges();
            }
        }
        public ValidationErrors Validate()
        {
            // A new list is built on each call, so earlier results are never mixed in.
            ValidationErrors errors = new ValidationErrors();
            AbstractAttribute.Valid(this, errors);
            return errors;
        }


    }
}
