using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Class Holds information for a Year to NC Year Map  
    /// </summary>
    public class NCYearMapping 
    {
        protected IntegerAttribute year_Id = new IntegerAttribute(InformationDomainEnum.STU_NCYearMapping );
        protected IntegerAttribute ncYear_Id = new IntegerAttribute(InformationDomainEnum.STU_NCYearMapping );

        /// <summary>
        /// Constructor.
        /// </summary>
        public NCYearMapping() 
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="row">DataRow from database.</param>
        public NCYearMapping(DataRow row) 
        {
            // The parent group is the NC year and the child group is the school year.
            SqlBinding.BindAttribute(row,"parent_group_id",ncYear_Id ); 
            SqlBinding.BindAttribute(row,"child_group_id",year_Id );
        }
        
        /// <summary>
        /// Get Year Id, read-only.
        /// </summary>
        public int YearId 
        {
            get { return year_Id.Value; }
        }

        /// <summary>
        /// Get NCYear Id, read-only.
        /// </summary>
        public int NCYearId 
        {
            get { return ncYear_Id.Value; }
        }

        /// <summary>
        /// Get the id attribute.
        /// </summary>
        public IntegerAttribute yearIdAttribute 
        {
            get { return year_Id; }
        }

        /// <summary>
        /// Get the ncYearIdId attribute.
        /// </summary>
        public IntegerAttribute ncYearIdIdAttribute 
        {
            get { return ncYear_Id; }
        }
    }
}
