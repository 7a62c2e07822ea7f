using System;
using System.Data;
using System.Security.Permissions;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for LinkedFeesTransports.
	/// </summary>
	public class LinkedFeesTransports : System.Collections.CollectionBase
	{
		// stores items that have been removed
		protected System.Collections.Hashtable removedList = new System.Collections.Hashtable();
		//id base used to identify unsaved objects.
		private static int idBase = 0;
		//unique id which is decremented for unsaved objects.
		private static int nextId = idBase;

		// now has a default constructor
		public LinkedFeesTransports()
		{
			// A new empty collection has nothing to clear, but the call keeps both constructors
			// alike.
			ClearChangeFlags();
		}

		// load the rows
		public LinkedFeesTransports(DataTable table)
		{
			Load(table);
			// Load adds every row through Add, so change flags are cleared afterwards to make the
			// freshly loaded state the baseline.
			ClearChangeFlags();
		}
		
		/// <summary>
		/// Gets next id 
		/// </summary>
		/// <returns></returns>
		static private int getNextId()
		{
			// The counter is static and only ever decrements, so temporary ids are unique across
			// every instance in the process: -1, -2, -3 and so on.
			nextId--;
			return nextId;
		}

		/// <summary>
		/// Has LinkedFeesTransport got deleted
		/// </summary>
		/// <returns></returns>
		private bool isAnyLinkedFeesTransportDeleted()
		{
			return removedList.Count > 0;
		}


		/// <summary>
		/// Items with no id get a negative temporary id from a shared static counter, so new
		/// records are told apart from saved ones, whose ids are above zero.
		/// </summary>
		public int Add(LinkedFeesTransport item)
		{
			if(item.FeesTransportLinkIdAttribute.IsNull)
			{
				item.FeesTransportLinkId = getNextId();
			}

			return List.Add( item );
		}

		public void Insert(int index, LinkedFeesTransport item)
		{
			if(item.FeesTransportLinkIdAttribute.IsNull)
			{
				item.FeesTransportLinkId = getNextId();
			}

			List.Insert( index, item );
		}

		public void Remove(LinkedFeesTransport item)
		{
			// keep a hold of the record to delete in the database later
			// remove all the new instances but keep track of the id to not delete existent record.
			if (item.FeesTransportLinkId > idBase)
			{
				removedList.Add(item.FeesTransportLinkId, item );
			}
			List.Remove( item );
		}

		public void Remove(int index)
		{
			// Check to see if there is a LinkedFeesTransport at the supplied index.
			LinkedFeesTransport item = this[index];
			if (item != null) 
			{
				Remove(item);
			}
		}

		public int IndexOf(LinkedFeesTransport item) 
		{
			return List.IndexOf(item);
		}
	
		public int IndexOf(int feesTransportLinkId)
		{
			for (int i=0; i < this.Count; i++)
			{
				if(this[i].FeesTransportLinkId == feesTransportLinkId)
				{
					return i;
				}
			}
			return -1;
		}

		public bool Contains(LinkedFeesTransport item)
		{
			return List.Contains(item);
		}

		public void CopyTo(LinkedFeesTransport[] array, int index)
		{
			List.CopyTo( array, index );
		}

		public virtual void Load(DataTable table)
		{
			Clear();
			removedList.Clear();
			foreach (DataRow row in table.Rows)
			{
				Add( new LinkedFeesTransport(row) );
			}
		}

		public virtual void ClearChangeFlags()
		{
			removedList.Clear();
			foreach( LinkedFeesTransport linkedFeesTransport in List)
			{
				linkedFeesTransport.ClearChangeFlags();
			}
		}

		public virtual void UndoChanges()
		{
			// The loop walks backwards so that removing new items does not shift the ones still to
			// be visited.
			for (int i = List.Count - 1; i >= 0; i--)
			{
				LinkedFeesTransport item = (LinkedFeesTransport)List[i];
				// look for new items (where fees_transport_link_id is less that idBase)
				if (item.FeesTransportLinkId < idBase)
				{
					List.Remove( item );
				}
			}
			// Removed saved records go back at the end, so the original order is not restored.
			foreach(int key in removedList.Keys)
			{
				List.Add( removedList[key] );
			}
			removedList.Clear();
			foreach( LinkedFeesTransport item in List)
			{
				item.UndoChanges();
			}
		}

		public bool Valid()
		{
			bool valid = true;
			foreach( LinkedFeesTransport item in List)
			{
				// Valid() is called before the && so that every item is checked even after one has
				// failed.
				valid = item.Valid() && valid;
			}
			return valid;
		}

		public bool Changed()
		{
			bool changed = false;
			// A pending delete counts as a change even when every remaining item is unchanged.
			changed = changed || isAnyLinkedFeesTransportDeleted();
			foreach( LinkedFeesTransport item in List)
			{
				changed = changed || item.Changed();
			}
			return changed;
		}

		public LinkedFeesTransport this[int index]
		{
			get
			{
				return (LinkedFeesTransport) List[index];
			}
		}

		/// <summary>
		/// Generates the save XML for the changed and deleted fees transport links
		/// </summary>
		/// <param name="xmlParameter"></param>
		public virtual void GetSaveXMLContent(DatabaseXMLParameter xmlParameter)
		{
			// Changed items are written first and then deletes, each flagged by the second
			// argument to GenerateFeesTransportDataInXML.
			foreach(LinkedFeesTransport feesTransportLink in List)
			{
				if(feesTransportLink.Changed())
					feesTransportLink.GenerateFeesTransportDataInXML(xmlParameter,false);
			}

			// generate delete XML
			foreach(int key in removedList.Keys)
			{
				((LinkedFeesTransport)(removedList[key])).GenerateFeesTransportDataInXML(xmlParameter, true);
			}
		}
	}
}
