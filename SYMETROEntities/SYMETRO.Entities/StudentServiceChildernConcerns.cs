/*
 * Holds a person's StudentServiceChildernConcern records and tracks changes across them. Populate
 * loads rows from a DataTable and then clears change flags, so freshly loaded data reads as
 * unchanged. Changed combines the list's own flag with each record's. ToXmlParameter turns the
 * whole list into one XML parameter only when something changed.
 */
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Summary description for ServiceChildernConcerns.
    /// </summary>
    public class StudentServiceChildernConcerns : ListAttribute
    {
        public StudentServiceChildernConcerns() : base(InformationDomainEnum.domainSE0015)
        {

        }

        public StudentServiceChildernConcerns(InformationDomainEnum infoDomain, DataTable table)
            : this()
        {
            Populate(table);
        }

        /// <summary>
        /// Appends without clearing existing items. ClearChangeFlags runs after the loop so the
        /// loaded records and the list itself start out unchanged.
        /// </summary>
        public void Populate(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                Add(new StudentServiceChildernConcern(row));
            }

            ClearChangeFlags();
        }

        protected override System.Collections.IList createEmptyList()
        {
            return new ArrayList();
        }

        public void Add(StudentServiceChildernConcern item)
        {
            Value.Add(item);
        }

        public void Remove(StudentServiceChildernConcern item)
        {
            Value.Remove(item);
        }

        public bool Changed()
        {
            bool result = base.Changed();

            if (!result)
            {
                foreach (StudentServiceChildernConcern item in Value)
                {
                    if (item.Changed())
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        public void ClearChangeFlags()
        {
            base.ClearChangeFlag();

            foreach (StudentServiceChildernConcern item in Value)
            {
                item.ClearChangeFlags();
            }
        }

        // Returns xml.databaseparameter if any changes were found.  If there are no changes the method
        // returns null
        public string ToXmlParameter()
        {
            // When anything changed, every record is written, not just the changed ones. Each
            // record supplies FieldValues in the order of GetFieldNames. The result is null when
            // nothing changed.
            if (Changed())
            {
                DatabaseXMLParameter parameters = new DatabaseXMLParameter();

                foreach (StudentServiceChildernConcern item in Value)
                {
                    parameters.AppendData(item.FieldValues());
                }
                return parameters.XMLContent(StudentServiceChildernConcern.GetFieldNames());
            }
            return null;
        }

        /// <summary>
        /// Sets the read-only state of all attributes on every record currently in the list.
        /// </summary>
        public void SetReadOnly(bool state)
        {
            foreach (StudentServiceChildernConcern child in Value)
            {
                child.Attributes.SetAllReadOnly(state);
            }
        }
    }
}
