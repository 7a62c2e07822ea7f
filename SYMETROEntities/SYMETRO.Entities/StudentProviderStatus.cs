/*
 * Pairs a student summary with a date of birth, an enrolment status and a provider status whose
 * choices come from StudentCache.GetPRUProviderStatus. The row constructor fills the inherited
 * summary first, binds the three extra columns and then clears change flags, so the loaded values
 * become the baseline. Only Provider has a setter. GenerateSaveXML writes one row holding the
 * person id, the provider and the enrolment status.
 */
using System.Data;

namespace SYMETRO.Entities
{
    public class StudentProviderStatus : StudentSummary
    {
        AttributesCollection attributes;
        ValidationErrors errors = new ValidationErrors();

        StringAttribute dob = new StringAttribute(0);
        StringAttribute enrolStatus = new StringAttribute(0);
        EntityAttribute provider = new EntityAttribute(InformationDomainEnum.ProviderStatusRefData, new AbstractCollectionReference(StudentCache.GetPRUProviderStatus));
        
        public StudentProviderStatus()
        {
            attributes = new AttributesCollection(this);
        }

        public StudentProviderStatus(DataRow row)
            : this()
        {
            base.Populate(row);

            SqlBinding.BindAttribute(row, "dob", dob);
            SqlBinding.BindAttribute(row, "enrol_status", enrolStatus);
            SqlBinding.BindAttribute(row, "provider_status_id", provider);
            
            ClearChangeFlags();
        }
        
        public StringAttribute DOBAttribute
        {
            get { return dob; }
        }
        
        public StringAttribute EnrolStatusAttribute
        {
            get { return enrolStatus; }
        }
        
        public EntityAttribute ProviderAttribute
        {
            get { return provider; }
        }
        
        public string DOB
        {
            get { return dob.Value; }
        }

        public string EnrolStatus
        {
            get { return enrolStatus.Value; }
        }

        /// <summary>
        /// The as cast returns null when the attribute holds nothing of that type, such as after
        /// Provider is set to null.
        /// </summary>
        public StudentPLASCClassType Provider
        {
            get { return provider.Value as StudentPLASCClassType; }
            set { provider.Value = value; }
        }
        
        public ValidationErrors Errors
        {
            get { return errors; }
        }
        
        /// <summary>
        /// Clears the inherited flags first, then the provider's own flag.
        /// </summary>
        public override void ClearChangeFlags()
        {
            base.ClearChangeFlags();
            provider.ClearChangeFlag();
        }
        
        public override void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }
        
        public override bool Changed()
        {
            return AbstractAttribute.Changed(this);
        }
        
        /// <summary>
        /// Adds to errors without clearing it first, so messages from earlier calls remain.
        /// </summary>
        public override bool Valid()
        {
            return AbstractAttribute.Valid(this, errors);
        }

        /// <summary>
        /// Three values in the order given by GetSaveColumnNames. The enrolment status goes under
        /// changed_from_status.
        /// </summary>
        public void GenerateSaveXML(DatabaseXMLParameter xmlParam)
        {
            object[] param = new object[3];

            param[0] = this.personID;
            param[1] = this.provider;
            param[2] = EnrolStatusAttribute.Value;

            xmlParam.AppendData(param);
        }

        public static string[] GetSaveColumnNames()
        {
            return new string[] { "person_id", "provider_id", "changed_from_status" };
        }
    }
}
