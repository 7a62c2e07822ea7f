/*
 * Stores audit records for output files: when each file was produced, the person, the role, who
 * created it, the file name and a note. A record is filled either from constructor arguments or
 * from a DataRow whose columns are read by name, and it exposes read-only string views.
 * PDOAuditCollection builds one record per row of a DataTable. For saving, it gathers every record
 * into a single DatabaseXMLParameter whose columns come from GetSaveXMLColumnNames, so the order
 * in BuildSaveXML and the order in that list must stay the same.
 */
using System;
using System.Collections;
using System.Data;
using SYMETRO.Entities;
using Database.Utility.DatabaseXMLParameterisation;

namespace SYMETRO.Entities.PersonDataOutput
{
	public class PDOAudit
	{
		public PDOAudit(DateTime fileDateTime, string role, string personName, string created_by, string filename, string userNote) 
		{
			// The attribute fields are created by their initialisers before this body runs, so
			// they can be assigned here; fileDateTime becomes the created value.
			this.role.Value = role;
			this.created.Value = fileDateTime;
			this.person.Value = personName;
			this.createdBy.Value = created_by;
			this.outputFile.Value = filename;
			this.note.Value = userNote;
		}

		public PDOAudit(DataRow row, DataColumnCollection columns) 
		{
			this.Populate (row, columns);
		}

		public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
		{
			// Column names differ from property names: rolename feeds Role, person_name feeds
			// Person and created_on feeds Created.
			SqlBinding.BindAttribute(dataRow, dataColumns["created_on"], created);
			SqlBinding.BindAttribute(dataRow, dataColumns["person_name"], person);
			SqlBinding.BindAttribute(dataRow, dataColumns["rolename"], role);
			SqlBinding.BindAttribute(dataRow, dataColumns["created_by"], createdBy);
			SqlBinding.BindAttribute(dataRow, dataColumns["output_file"], outputFile);
			SqlBinding.BindAttribute(dataRow, dataColumns["note"], note);
		}

		/// <summary>
		/// Formatted as two-digit day, abbreviated month name, four-digit year and 24-hour time,
		/// with month names taken from the current culture.
		/// </summary>
		public string Created { get { return this.created.Value.ToString("dd MMM yyyy HH:mm"); } }
		public string Person { get { return this.person.Value; } }
		public string CreatedBy { get { return this.createdBy.Value; } }
		public string OutputFile { get { return this.outputFile.Value; } }
		public string Note { get { return this.note.Value; } }
		public string Role { get { return this.role.Value; } }


		readonly DateTimeAttribute created = new DateTimeAttribute(InformationDomainEnum.SYMETRO);
		readonly StringAttribute person = new StringAttribute(InformationDomainEnum.SYMETRO);
		readonly StringAttribute createdBy = new StringAttribute(InformationDomainEnum.SYMETRO);
		readonly StringAttribute outputFile = new StringAttribute(InformationDomainEnum.SYMETRO);
		readonly StringAttribute note = new StringAttribute(InformationDomainEnum.SYMETRO);
		readonly StringAttribute role = new StringAttribute(InformationDomainEnum.SYMETRO);

		public void BuildSaveXML(DatabaseXMLParameter xmlParameter)
		{
			// The attribute objects themselves go into six slots, in the same order as
			// GetSaveXMLColumnNames; adding a field means changing both places.
			object[] data = new object[6];
			data[0] = this.created;
			data[1] = this.person;
			data[2] = this.createdBy;
			data[3] = this.outputFile;
			data[4] = this.note;
			data[5] = this.role;
			xmlParameter.AppendData(data);
		}

		public static string[] GetSaveXMLColumnNames()
		{
			return new string[]
			{
				"created_on",
				"person_name",
				"created_by",
				"output_file",
				"note",
				"rolename"
			};
		}


	}

	public class PDOAuditCollection : ListAttribute
	{
		public PDOAuditCollection() : base (InformationDomainEnum.SYMETRO) {}
		public PDOAuditCollection(DataTable dataTable) : this() 
		{
			this.Populate (dataTable.Rows, dataTable.Columns);
		}

		public void Populate(DataRowCollection rows, DataColumnCollection columns)
		{
			// Appends to whatever the list already holds; nothing is cleared first, so populating
			// twice duplicates records.
			foreach (DataRow row in rows)
			{
				this.Value.Add(new PDOAudit(row, columns));
			}
		}

		protected override IList createEmptyList()
		{
			return new ArrayList();
		}

		public string BuildSaveXML()
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			foreach(PDOAudit pdoaudit in this.Value)
			{
				pdoaudit.BuildSaveXML(xmlParameter);
			}
			// The column names are supplied once for all rows; with an empty list no rows are
			// appended before the content is produced.
			return xmlParameter.XMLContent(PDOAudit.GetSaveXMLColumnNames());
		}
	}
}
