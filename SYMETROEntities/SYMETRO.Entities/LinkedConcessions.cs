using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Concession details for students
    /// </summary>
    public class LinkedConcessions : CollectionBase 
    {
        /// <summary>
        /// Holds links that came from the database and were removed, keyed by id, so they can be
        /// saved as deleted or restored by UndoChanges.
        /// </summary>
        protected Hashtable removedList = new Hashtable();
        /// <summary>
        /// Ids above idBase come from the database; unsaved items get ids below it, counting down
        /// from -1.
        /// </summary>
        private static int idBase = 0;
        /// <summary>
        /// The counter is static, so temporary ids are unique across all collections in the
        /// process.
        /// </summary>
        private static int nextId = idBase;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LinkedConcessions() 
        {
            ClearChangeFlags();
        }

        /// <summary>
        /// Constructor for setting up object using a datatable parameter.
        /// </summary>
        /// <param name="table">DataTable object.</param>
        public LinkedConcessions(DataTable table) 
        {
            this.Load(table);
            ClearChangeFlags();
        }

        private static int getNextId() 
        {
            // The counter goes down before returning, so the first id handed out is -1, then -2,
            // and so on.
            nextId--;
            return nextId;
        }

        private bool isAnyLinkedConcessionDeleted()
        {
            return removedList.Count > 0;
        }

        /// <summary>
        /// Adds a LinkedConcession object to the collection.
        /// </summary>
        /// <param name="item">LinkedConcession to add.</param>
        /// <returns>Index of added LinkedConcession.</returns>
        public int Add(LinkedConcession item) 
        {
            // Only items with no id get a temporary id; loaded rows keep their database ids.
            if (item.ConcessionLinkIdAttribute .IsNull) 
            {
                item.ConcessionLinkId = getNextId();
            }
            return this.List.Add(item);
        }

        /// <summary>
        /// Inserts a LinkedConcession into the collection.
        /// </summary>
        /// <param name="index">Position to insert.</param>
        /// <param name="item">LinkedConcession to insert.</param>
        public void Insert(int index, LinkedConcession item) 
        {
            if (item.ConcessionLinkIdAttribute .IsNull) 
            {
                item.ConcessionLinkId = getNextId();
            }
            this.List.Insert(index, item);
        }

        /// <summary>
        /// Removes an LinkedConcession from the collection.
        /// </summary>
        /// <param name="item">LinkedConcession to remove.</param>
        public void Remove(LinkedConcession item) 
        {
            // Unsaved items (negative ids) are simply dropped because there is nothing to delete
            // in the database. Removing the same item twice makes Hashtable.Add throw.
            if (item.ConcessionLinkId > idBase) 
            {
                removedList.Add(item.ConcessionLinkId, item);
            }
            this.List.Remove(item);
        }

        /// <summary>
        /// Removes an LinkedConcession from the collection.
        /// </summary>
        /// <param name="index">Position of LinkedConcession to remove.</param>
        public void Remove(int index) 
        {
            LinkedConcession item = this[index];
            if (item != null) 
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Finds the index of the specified object.
        /// </summary>
        /// <param name="item">LinkedConcession to find.</param>
        /// <returns>Index of LinkedConcession.</returns>
        public int IndexOf(LinkedConcession item) 
        {
            return List.IndexOf(item);
        }

        /// <summary>
        /// Finds the index of a LinkedConcession with a specific ConcessionLinkId.
        /// </summary>
        /// <param name="concessionLinkId">ConcessionLinkId to find.</param>
        /// <returns>Index of LinkedConcession.</returns>
        public int IndexOf(int concessionLinkId) 
        {
            for(int i = 0; i < Count; i++) 
            {
                if(this[i].ConcessionLinkId == concessionLinkId) 
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Tests if the collection contains an object.
        /// </summary>
        /// <param name="item">LinkedConcession to test for.</param>
        public bool Contains(LinkedConcession item) 
        {
            return List.Contains(item);
        }

        /// <summary>
        /// Copies the collection to an array.
        /// </summary>
        /// <param name="array">Array to copy collection to.</param>
        /// <param name="index">Position to copy to.</param>
        public void CopyTo(LinkedConcession[] array, int index) 
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Loads the collecion from a DataTable.
        /// </summary>
        /// <param name="table">DataTable object.</param>
        public virtual void Load(DataTable table) 
        {
            Clear();
            removedList.Clear();
            foreach (DataRow row in table.Rows)
            {
                Add(new LinkedConcession(row));
            }
        }

        /// <summary>
        /// Clears all change flags in the object.
        /// </summary>
        public virtual void ClearChangeFlags() 
        {
            removedList.Clear();
            foreach (LinkedConcession linkedConcession in this.List)
            {
                linkedConcession.ClearChangeFlags();
            }
        }

        /// <summary>
        /// Undoes changes in the objects and their children.
        /// </summary>
        public virtual void UndoChanges() 
        {
            // Walks backwards so removing items does not shift the indexes still to be visited.
            for (int i = List.Count - 1; i >= 0; i--)
            {
                LinkedConcession linkedConcession = (LinkedConcession)List[i];
                // Removes items added since loading, which are the ones carrying negative
                // temporary ids.
                if (linkedConcession.ConcessionLinkId < idBase) 
                {
                    List.Remove(linkedConcession);
                }
            }
            // Restored items go to the end, so the original order is not kept.
            foreach(object key in removedList.Keys)
            {
                List.Add(removedList[key]);
            }
            removedList.Clear();
            // Attributes are rolled back after the list is rebuilt, so restored items are reverted
            // as well.
            foreach (LinkedConcession linkedConcession in this.List)
            {
                linkedConcession.UndoChanges();
            }
        }

        /// <summary>
        /// Determines if the collection and its children are valid.
        /// </summary>
        /// <returns>True if the children are valid, false otherwise.</returns>
        public bool Valid()
        {
            bool valid = true;

            foreach (LinkedConcession linkedConcession in this.List)
            {
                valid = linkedConcession.Valid() && valid;
            }
            return valid;
        }

        /// <summary>
        /// Tests if any of the objects in the collection have changed.
        /// </summary>
        /// <returns>True if they collection or any of its children are changed, false otherwise.</returns>
        public bool Changed()
        {
            bool changed = false;
            // A removal alone counts as a change even if every remaining item is unchanged.
            changed = changed || this.isAnyLinkedConcessionDeleted();
            
            foreach (LinkedConcession linkedConcession in this)
                changed = changed || linkedConcession.Changed();
            
            return changed;
        }

        /// <summary>
        /// Indexer for the collection.
        /// </summary>
        public LinkedConcession this[int index] 
        {
            get { return (LinkedConcession)List[index]; }
        }

        /// <summary>
        /// This funciton constructs an XML content of savable objects in the collection in 
        /// a defined format. It includes motified, inserted objects in the collection.
        /// </summary>
        /// <param name="xmlParameter">database xml parameter to be saved</param>
        public virtual void GetSaveXMLContent(DatabaseXMLParameter xmlParameter)
        {
            foreach (LinkedConcession linkedConcession in this.List)
            {
                // Only changed items are written, so unchanged links are left out of the save.
                if (linkedConcession.Changed())
                {
                    // add values to the stored value
                    linkedConcession.GenerateConcessionDataInXML(xmlParameter, false);
                }
            }
            // Removed items are written after the live ones, with the deleted flag set to "T".
            foreach(int i in removedList.Keys)
            {
                (removedList[i] as LinkedConcession).GenerateConcessionDataInXML(xmlParameter, true);
            }
        }
    }
}
