using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// A style of negative behaviour, eg Turning up late.
    /// </summary>
    public class NegBehaviourType : ExtendedDataLookup
    {

        /// <summary>
        /// Both values come from the database row; points range from 0 to 99.
        /// </summary>
        public IntegerAttribute PointsAttribute { get { return points; } }
        public BoolAttribute IsBullyingTypeAttribute { get { return isBullyingType; } }

        // protected member

        protected IntegerAttribute points = new IntegerAttribute(0, 99, InformationDomainEnum.STU_NegBehaviourType);
        protected BoolAttribute isBullyingType = new BoolAttribute(InformationDomainEnum.STU_NegBehaviourType);
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public NegBehaviourType()
        {
        }

        /// <summary>
        /// Constructor, sets up object from a database row.
        /// </summary>
        public NegBehaviourType(DataRow row) : base(row)
        {
            SqlBinding.BindAttribute(row,"Points", points);
            SqlBinding.BindAttribute(row,"indicates_bullying", isBullyingType);
        }

        /// <summary>
        /// This function will be used to generate string of negative behaviour type id for xml generation.
        /// </summary>
        /// <param name="xmlParameter">To hold negative behaviour type id string.</param>
        public void BuildIDSaveXML(DatabaseXMLParameter xmlParameter)
        {
            // Only the id is written, in the single column named "id" by GetIDsSaveXMLContent.
            object[] dataValues = new object[] {id};
            xmlParameter.AppendData(dataValues);
        }

    }

}
