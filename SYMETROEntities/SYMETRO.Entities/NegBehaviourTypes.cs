using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Holds a collection of NegBehaviourType objects.
    /// </summary>
    public class NegBehaviourTypes : ExtendedDataLookups
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public NegBehaviourTypes() 
        {
        }
        
        /// <summary>
        /// Constructor, sets up object from a database DataTable.
        /// </summary>
        /// <param name="table">DataTable containing the rows to initialise from.</param>
        public NegBehaviourTypes(DataTable table) 
        {
            foreach (DataRow row in table.Rows) 
            {
                Add(new NegBehaviourType(row));
            }

        }
        
        /// <summary>
        /// Adds an instance to the collection.
        /// </summary>
        /// <param name="instance">The instance to add.</param> 
        public void Add(NegBehaviourType instance) 
        {
            base.Add(instance);
        }

        /// <summary>
        /// Removes an instance to the collection.
        /// </summary>
        /// <param name="instance">The instance to remove.</param> 
        public void Remove(NegBehaviourType instance) 
        {
            base.Remove(instance);
        }

        /// <summary>
        /// Generates a set of negative behaviour type ids as string.
        /// </summary>
        /// <returns>Set of negative behaviour type ids.</returns>
        public string GetIDsSaveXMLContent()
        {
            // A new parameter is used for each call, so the result holds only this collection's
            // ids.
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();

            foreach (NegBehaviourType negbehaviourtype in this.List)
            {
                negbehaviourtype.BuildIDSaveXML(xmlParameter);
            }
            // This column name must match the single value written by BuildIDSaveXML.
            string[] columnName = new string[] {"id"};
            return xmlParameter.XMLContent(columnName);
        }
    }

}
