/*
 * Holds one browse filter as four values fixed by the constructor and readable only through
 * getters: filter type, description, stored procedure name and code. ToString returns the
 * description, so anything that shows the object as text displays it.
 */
namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for BrowseFilter.
	/// </summary>
	public class BrowseFilter
	{
		private StudentFilter filterType = StudentFilter.None;
		private string code=""; 
		private string storeprocName = "";
		private string description = "";
		public BrowseFilter (StudentFilter type, string des,string procName,string gcode)
		{
			filterType = type;
			storeprocName = procName;
			description = des;
			code = gcode;
		}
	
		public StudentFilter FilterType
		{ 
			get{ return this.filterType;} 
		}
		public string Code
		{
			get{ return this.code;} 
		}
		public string StoredProcedureName
		{ 
			get{ return this.storeprocName;} 
		}
		public string Description
		{ 
			get{ return this.description;} 
		}

		public override string ToString()
		{
			return description;
		}
	}
}
