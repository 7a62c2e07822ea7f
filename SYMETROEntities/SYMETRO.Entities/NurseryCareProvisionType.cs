namespace SYMETRO.Entities
{
    /// <summary>
    /// Information regarding the types of Nursery Care Provision.
    /// </summary>
    public class NurseryCareProvisionType : ExtendedDataLookup
    {
        /// <summary>
        /// Builds an entry from its values directly rather than from a data row.
        /// </summary>
        public NurseryCareProvisionType(int id, string code, string description) : base()
        {
            IDAttribute.Value = id;
            CodeAttribute.Value = code;
            DescriptionAttribute.Value = description;
        }

        public NurseryCareProvisionType(System.Data.DataRow row)
            : base(row)
        { }
    }
}
