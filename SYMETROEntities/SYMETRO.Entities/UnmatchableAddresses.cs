/*
 * Keeps a typed CollectionBase list of UnmatchableAddress objects, creating one per row of a
 * DataRowCollection. It emits them as children of a single UnmatchableAddresses element.
 */
using System.Collections;
using System.Data;
using System.Xml;


namespace SYMETRO.Entities
{
	public class UnmatchableAddresses : CollectionBase
	{
		public UnmatchableAddresses()
		{
		}
		public UnmatchableAddresses(DataRowCollection rows)
		{
			this.Populate(rows);
		}
		/// <summary>
		/// Adds each row's address after any already held; the list is not cleared first.
		/// </summary>
		public void Populate(DataRowCollection rows)
		{
			foreach(DataRow row in rows)
				this.Add(new UnmatchableAddress(row));
		}
		public void Add(UnmatchableAddress unmatchableAddress)
		{
			List.Add(unmatchableAddress);
		}
		public UnmatchableAddress this[int index]
		{
			// The cast throws InvalidCastException if a different type was placed in the list
			// through the untyped IList.
			get { return (UnmatchableAddress)List[index]; }
		}
		public void Remove(UnmatchableAddress unmatchableAddress)
		{
			// Throws ArgumentException when the address is not present, following CollectionBase's
			// IList.Remove.
			List.Remove(unmatchableAddress);
		}
		public void Remove(int index)
		{
			RemoveAt(index);
		}
		public void GenerateXml(XmlTextWriter xmlWriter)
		{
			// The wrapper element is written even when the list is empty, giving an empty
			// UnmatchableAddresses element.
			xmlWriter.WriteStartElement(this.GetType().Name);
			foreach(UnmatchableAddress unmatchableAddress in List)
				unmatchableAddress.GenerateXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}
	}
}
