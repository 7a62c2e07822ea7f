/*
 * Keeps a typed list of MergeAddress objects on top of CollectionBase, with one object per row of
 * a DataRowCollection. It writes the whole list as one wrapper element holding each address's own
 * element.
 */
using System.Collections;
using System.Data;
using System.Xml;


namespace SYMETRO.Entities
{
	public class MergeAddresses : CollectionBase
	{
		public MergeAddresses()
		{
		}
		public MergeAddresses(DataRowCollection rows)
		{
			this.Populate(rows);
		}
		/// <summary>
		/// Appends to the list without clearing it, so populating twice keeps the earlier
		/// addresses. Rows are taken in collection order.
		/// </summary>
		public void Populate(DataRowCollection rows)
		{
			foreach(DataRow row in rows)
				this.Add(new MergeAddress(row));
		}
		public void Add(MergeAddress mergeAddress)
		{
			List.Add(mergeAddress);
		}
		public MergeAddress this[int index]
		{
			// The cast throws InvalidCastException if a non-MergeAddress object was stored through
			// the untyped IList.
			get { return (MergeAddress)List[index]; }
		}
		public void Remove(MergeAddress mergeAddress)
		{
			// CollectionBase's IList.Remove throws ArgumentException when the address is not in
			// the list.
			List.Remove(mergeAddress);
		}
		public void Remove(int index)
		{
			RemoveAt(index);
		}
		public void GenerateXml(XmlTextWriter xmlWriter)
		{
			// The wrapper is named after the runtime type. An empty list still writes an empty
			// MergeAddresses element.
			xmlWriter.WriteStartElement(this.GetType().Name);
			foreach(MergeAddress mergeAddress in List)
				mergeAddress.GenerateXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}
	}
}
