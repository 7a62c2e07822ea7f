/*
 * Collection of EarlyYearsProvision entities built from a DataTable, one entity per row. Populate
 * clears the list first, so calling it again replaces the contents.
 */
using System.Data;

namespace SYMETRO.Entities
{
    public class EarlyYearsProvisions : AbstractCollection
    {
        /// <summary>
        /// The domain argument is not stored; only the value passed to Populate reaches each
        /// entity.
        /// </summary>
        public EarlyYearsProvisions(InformationDomainEnum informationDomain) : base()
        {
        }

        public EarlyYearsProvisions(InformationDomainEnum informationDomain, DataTable dataTable)
            : this(informationDomain)
        {
            Populate(informationDomain, dataTable);
        }

        public void Populate(InformationDomainEnum informationDomainEnum, DataTable dataTable)
        {
            List.Clear();
            foreach (System.Data.DataRow dr in dataTable.Rows)
            {
                Add(new EarlyYearsProvision(dr, informationDomainEnum));
            }
        }

        public void Add(EarlyYearsProvision instance)
        {
            base.Add(instance);
        }

        public void Remove(EarlyYearsProvision instance)
        {
            base.Remove(instance);
        }
    }
}
