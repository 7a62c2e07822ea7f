using System;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Lookup entry with a tag
    /// </summary>
    public class LookUpType : ExtendedDataLookup
    {
        /// <summary>
        /// attribute for tag
        /// </summary>
        public StringAttribute TagAttribute
        {
            get { return m_tagAttribute; }
        }

        /// <summary>
        /// current tag Value
        /// </summary>
        public string Tag
        {
            get { return m_tagAttribute.Value; }
            set { m_tagAttribute.Value = value; }
        }

        /// <summary>
        /// tag Attribute
        /// </summary>
        protected readonly StringAttribute m_tagAttribute = new StringAttribute(0, 60, InformationDomainEnum.Unassigned);

        /// <summary>
        /// Constructor
        /// </summary>
        public LookUpType()
            : base()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="row"></param>
        public LookUpType(System.Data.DataRow row)
            : base(row)
        {
            // The base constructor has already bound the common lookup columns from the row. This
            // binds only the "tag" column.
            SqlBinding.BindAttribute(row, "tag", m_tagAttribute);
        }
    }
}
