/*
 * Stores TidyAddress objects in a CollectionBase list, creating one per row of a
 * DataRowCollection. It writes them all inside a wrapper element named after this class.
 */
using System.Collections;
using System.Data;
using System.Xml;


namespace SYMETRO.Entities
{
	public class TidyAddresses : CollectionBase
	{
		public TidyAddresses()
		{
		}
		public TidyAddresses(DataRowCollection rows)
		{
			this.Populate(rows);
		}
		/// <summary>
		/// Adds to what is already held, without clearing, in row order.
		/// </summary>
		public void Populate(DataRowCollection rows)
		{
			foreach(DataRow row in rows)
				this.Add(new TidyAddress(row));
		}
		public void Add(TidyAddress tidyAddress)
		{
			List.Add(tidyAddress);
		}
		public TidyAddress this[int index]
		{
			// The cast fails for an item of another type added through the untyped IList.
			get { return (TidyAddress)List[index]; }
		}
		public void Remove(TidyAddress tidyAddress)
		{
			// Throws ArgumentException when the address is not in the list, as CollectionBase's
			// Remove does.
			List.Remove(tidyAddress);
		}
		public void Remove(int index)
		{
			RemoveAt(index);
		}
		public void GenerateXml(XmlTextWriter xmlWriter)
		{
			// An empty collection still produces an empty TidyAddresses element.
			xmlWriter.WriteStartElement(this.GetType().Name);
			foreach(TidyAddress tidyAddress in List)
				tidyAddress.GenerateXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}
	}
}
