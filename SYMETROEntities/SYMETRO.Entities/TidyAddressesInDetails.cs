/*
 * Builds a typed CollectionBase list of TidyAddressInDetail report lines from a DataRowCollection,
 * one per row, keeping row order. It serialises them as child elements of a single wrapper element
 * named after this class.
 */
using System.Collections;
using System.Data;
using System.Xml;


namespace SYMETRO.Entities
{
	public class TidyAddressesInDetails : CollectionBase
	{
		public TidyAddressesInDetails()
		{
		}
		public TidyAddressesInDetails(DataRowCollection rows)
		{
			this.Populate(rows);
		}
		/// <summary>
		/// Appends rather than replaces, so calling Populate again adds the new lines after the
		/// existing ones.
		/// </summary>
		public void Populate(DataRowCollection rows)
		{
			foreach(DataRow row in rows)
				this.Add(new TidyAddressInDetail(row));
		}
		public void Add(TidyAddressInDetail tidyAddressInDetail)
		{
			List.Add(tidyAddressInDetail);
		}
		public TidyAddressInDetail this[int index]
		{
			// The cast throws InvalidCastException for any item that is not a TidyAddressInDetail.
			get { return (TidyAddressInDetail)List[index]; }
		}
		public void Remove(TidyAddressInDetail tidyAddressInDetail)
		{
			// CollectionBase's Remove raises ArgumentException if the line is not found.
			List.Remove(tidyAddressInDetail);
		}
		public void Remove(int index)
		{
			RemoveAt(index);
		}
		public void GenerateXml(XmlTextWriter xmlWriter)
		{
			// Each line writes its own TidyAddressInDetail element inside this wrapper. An empty
			// list writes just the wrapper.
			xmlWriter.WriteStartElement(this.GetType().Name);
			foreach(TidyAddressInDetail tidyAddressInDetail in List)
				tidyAddressInDetail.GenerateXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}
	}
}
