/*
 * Represents one address-tidy rule with change tracking: a code, a description, flags for active
 * and report, an applied count, and an id. Values are loaded from a DataRow. Edits are tracked
 * through the AbstractAttribute helpers plus a separate Status. When saved, a changed rule appends
 * its id, active, report and Status to a shared DatabaseXMLParameter, in the order of
 * GetSaveXMLColumnNames. The same reflective XML writing as the other entities renders the rule
 * for display.
 */
using System;
using System.Xml;
using System.Data;
using System.Reflection;
using SYMETRO.Data;

namespace SYMETRO.Entities
{
	public class TidyAddressRule : IEntity, IValidateable, EntityDataSetMapper.IGetAttributes
	{
		protected StringAttribute description = new StringAttribute(1, 300);
		protected StringAttribute code = new StringAttribute(1, 2);
		protected IntegerAttribute id = new IntegerAttribute();
		protected BoolAttribute active = new BoolAttribute();
		protected IntegerAttribute applied = new IntegerAttribute();
		protected BoolAttribute report = new BoolAttribute();
		/// <summary>
		/// Status is a public field, not a property, so GetProperties skips it and it never appears
		/// in GenerateXml output. It only reaches the save data through BuildSelectedGroupXML.
		/// </summary>
		public TidyAddressRuleStatus Status;	
		private AttributesCollection attributes;			
		private TidyAddressRules tidyRules = new TidyAddressRules(); 		
		/// <summary>
		/// With Unchanged set to -1, the remaining members number on from it: Updated is 0, New is
		/// 1 and Deleted is 2. These are the numbers passed along as the status value.
		/// </summary>
		public enum TidyAddressRuleStatus{Unchanged = -1, Updated, New, Deleted}	
		public StringAttribute DescriptionAttribute { get { return this.description; } }
		public StringAttribute CodeAttribute { get { return this.code; } }
		public IntegerAttribute IDAttribute { get { return this.id; } }
		public BoolAttribute ActiveAttribute { get { return this.active; } }
		public IntegerAttribute AppliedAttribute { get { return this.applied; } }
		public BoolAttribute ReportAttribute { get { return this.report; } }
		public string Description { get { return this.description.Value; } set {this.description.Value = value;} }
		public string Code { get { return this.code.Value; } }
		public int ID { get { return this.id.Value; } }
		public bool Active { get { return this.active.Value; } set {this.active.Value = value;} }
		public bool Report { get { return this.report.Value; } set {this.report.Value = value;} }
		public int Applied { get { return this.applied.Value; } set {this.applied.Value = value;} }
		public TidyAddressRule()
		{
			this.attributes = new AttributesCollection(this); 
			this.setDescriptions();
		}
		/// <summary>
		/// Descriptions are set after binding, so a row-built rule carries the same labels as one
		/// built empty.
		/// </summary>
		public TidyAddressRule(DataRow row)
		{
			this.Populate(row);
			this.setDescriptions();
		}		
		/// <summary>
		/// Delegates to the row binding below, so loading always goes by the fixed column names.
		/// </summary>
		public void Populate(DataRow thisRow, DataColumnCollection dataColumns)
		{
			this.Populate(thisRow);
		}
		protected void Populate(DataRow row)
		{
			SqlBinding.BindAttribute(row, "add_tidy_rule_id", this.id);
			SqlBinding.BindAttribute(row, "code", this.code);
			SqlBinding.BindAttribute(row, "description", this.description);
			SqlBinding.BindAttribute(row, "active", this.active);
			SqlBinding.BindAttribute(row, "applied", this.applied);
			SqlBinding.BindAttribute(row, "report", this.report);
			// Reset after binding so that the loaded values count as the starting point. A freshly
			// loaded rule then reports Changed() as false, as far as the attribute flags are
			// concerned.
			this.Status = TidyAddressRuleStatus.Unchanged;	
			this.ClearChangeFlags();       	
		}	
		/// <summary>
		/// Restores the attributes through AbstractAttribute and then drops any New, Updated or
		/// Deleted mark.
		/// </summary>
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
			this.Status = TidyAddressRuleStatus.Unchanged;		
		}
		/// <summary>
		/// Gives each attribute a display label. The id has none.
		/// </summary>
		private void setDescriptions()
		{		
			this.code.Description = "Code";
			this.description.Description = "Decsription";
			this.report.Description = "Report";
			this.active.Description = "Active";
			this.applied.Description = "Applied";
		}		
		/// <summary>
		/// Only changed rules contribute rows, so saving a set where nothing changed appends
		/// nothing. The four values are appended in the same order as GetSaveXMLColumnNames.
		/// </summary>
		public void BuildSelectedGroupXML(DatabaseXMLParameter xmlParameter)
		{
			if(!this.Changed())
				return;
			xmlParameter.AppendData(this.id, this.active, this.report, this.Status);		
		}
		
		public static string[] GetSaveXMLColumnNames()
		{
			// Must stay aligned, position by position, with the AppendData arguments in
			// BuildSelectedGroupXML.
			return new string[]{"add_tidy_rule_id", "active", "report", "status"};
		}
		public virtual void GenerateXml(XmlTextWriter xmlWriter)
		{
			this.ConstructXmlElement(xmlWriter, this.GetType().Name);
		}
		public virtual void GenerateXml(XmlTextWriter xmlWriter, string elementTag)
		{
			this.ConstructXmlElement(xmlWriter, elementTag);
		}
		private void ConstructXmlElement(XmlTextWriter xmlWriter, string elementTag)
		{
			Type type = this.GetType();
			PropertyInfo[] allProperties = type.GetProperties();
			xmlWriter.WriteStartElement(elementTag);
			this.SetXmlContents(xmlWriter, allProperties);
			xmlWriter.WriteEndElement();
		}
		protected virtual void SetXmlContents(XmlTextWriter xmlWriter, PropertyInfo[] properties)
		{
			Type baseType = typeof(AbstractAttribute);
			foreach (PropertyInfo property in properties)
			{
				// Picks up the six attribute-typed properties (assuming each attribute class
				// derives from AbstractAttribute). The string, int and bool convenience properties
				// are left out.
				if(property.PropertyType.IsSubclassOf(baseType))
					this.SetXmlContent(xmlWriter, property);
			}
		}
		protected virtual void SetXmlContent(XmlTextWriter xmlWriter, PropertyInfo property)
		{
			object attribute = property.GetValue(this,null);
			if (attribute != null)
			{
				string xmlValue = this.XmlDatabaseParameter(attribute);
				if (xmlValue != null)
					xmlWriter.WriteAttributeString(property.Name, xmlValue);
			}
		}		
		/// <summary>
		/// Clears the attribute change flags and the Status together, so Changed() returns false
		/// afterwards unless something else marks the rule.
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
			this.Status = TidyAddressRuleStatus.Unchanged;		
		}
		public bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}
		/// <summary>
		/// Example: a rule with untouched attributes but Status set to New still returns true. The
		/// Status check matters even when no value changed.
		/// </summary>
		public bool Changed()
		{
			bool statusChanged = false;
			if (this.Status != TidyAddressRuleStatus.Unchanged)
				statusChanged = true;
			return AbstractAttribute.Changed(this) || statusChanged;		
		}
		private string XmlDatabaseParameter(object attribute)
		{
			return XMLServices.XmlSupport.XmlDatabaseParameter(attribute);
		}
		/// <summary>
		/// Returns the six attributes in a fixed order: code, description, report, active, applied,
		/// id.
		/// </summary>
		public AbstractAttribute[] Attributes()
		{
			return new AbstractAttribute[] { this.CodeAttribute, this.DescriptionAttribute, this.ReportAttribute, this.ActiveAttribute, this.AppliedAttribute, this.IDAttribute };
		}
	}
}
