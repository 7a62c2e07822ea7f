/*
 * Keeps TidyAddressRule objects inside a ListAttribute whose Value is an ArrayList. It adds
 * whole-set validation, change detection, undo and flag clearing across the rules. It also builds
 * the save parameter from the changed rules only and writes all rules as one wrapper element.
 */
using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
	public class TidyAddressRules : ListAttribute
	{
		public TidyAddressRules():base()
		{
		}
		public TidyAddressRules(DataRowCollection rows):base()
		{
			this.Populate(rows);
		}
		/// <summary>
		/// Clears the existing rules first, so the list ends up mirroring exactly the given rows.
		/// Each rule is built from its row and the flags are cleared at the end.
		/// </summary>
		public void Populate(DataRowCollection rows)
		{
			Value.Clear();
			foreach(DataRow row in rows)
			{
				TidyAddressRule tidyRule = new TidyAddressRule(row);
				this.Add(tidyRule); 
			}
			this.ClearChangeFlags();
		}	
		public void ClearChangeFlags()
		{
			foreach(TidyAddressRule tidyRule in Value)
				tidyRule.ClearChangeFlags();
		}
		/// <summary>
		/// The &amp;&amp; stops calling Valid on later rules once one fails. An empty list is
		/// valid.
		/// </summary>
		public override bool Valid()
		{	
			bool valid = true;
			foreach(TidyAddressRule tidyRule in Value)
				 valid = valid && tidyRule.Valid();
			return valid;
		}
		/// <summary>
		/// The || stops at the first changed rule. An empty list reports no change.
		/// </summary>
		public bool Changed()
		{	
			bool changed = false;
			foreach(TidyAddressRule tidyRule in Value)
				changed = changed || tidyRule.Changed();
			return changed;
		}
		public override void UndoChanges()
		{
			foreach(TidyAddressRule tidyRule in Value)
				tidyRule.UndoChanges();
		}
		public void Add(TidyAddressRule tidyAddressRule)
		{
			Value.Add(tidyAddressRule);
		}
		/// <summary>
		/// Supplies the ArrayList that ListAttribute exposes as Value.
		/// </summary>
		protected override IList createEmptyList()
		{
			return new ArrayList();	
		}
		/// <summary>
		/// Hides the base indexer with a typed one. The cast fails for any item that is not a
		/// TidyAddressRule.
		/// </summary>
		public new TidyAddressRule this[int index]
		{
			get { return (TidyAddressRule)this.Value[index]; }
		}
		public void Remove(TidyAddressRule tidyAddressRule)
		{
			// ArrayList.Remove does nothing when the rule is absent.
			Value.Remove(tidyAddressRule);
		}
		/// <summary>
		/// Every rule is offered to one shared parameter, but unchanged rules add nothing. The
		/// column names give the order of the values each rule appended.
		/// </summary>
		public string GetAddressTidySetupSaveXMLContent()
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			foreach(TidyAddressRule tidyAddressRule in this.Value)
				tidyAddressRule.BuildSelectedGroupXML(xmlParameter);
			return xmlParameter.XMLContent(TidyAddressRule.GetSaveXMLColumnNames());			
		} 
		public void GenerateXml(System.Xml.XmlTextWriter xmlWriter)
		{
			xmlWriter.WriteStartElement(this.GetType().Name);
			foreach(TidyAddressRule tidyAddressRule in Value)
				tidyAddressRule.GenerateXml(xmlWriter);
			xmlWriter.WriteEndElement();
		}
	}
}
