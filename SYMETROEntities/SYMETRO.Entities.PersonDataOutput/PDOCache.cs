/*
 * Holds three settings read from a DataRow by column name: user_id, staffpermission and
 * output_file_location. Each is exposed both as a plain value and as its underlying attribute
 * object, so callers can reach the attribute's own behaviour. The parameterless constructor leaves
 * the attributes at their initial state, and Populate can fill them later.
 */
using System.Data;

namespace SYMETRO.Entities.PersonDataOutput
{
	public class PDOCache
	{
		private IntegerAttribute userID = new IntegerAttribute(1, 100, InformationDomainEnum.SYMETRO);
		public int UserID
		{
			get {return userID.Value;}
			set {userID.Value = value;}
		}

		private BoolAttribute staffPermission = new BoolAttribute(InformationDomainEnum.SYMETRO);
		public bool StaffPermission
		{
			get {return staffPermission.Value;}
			set {staffPermission.Value = value;}
		}

		private StringAttribute outputFileLocation = new StringAttribute(2, 400, InformationDomainEnum.SYMETRO);
		public string OutputFileLocation
		{
			get {return outputFileLocation.Value;}
			set {outputFileLocation.Value = value;}
		}

		/// <summary>
		/// These return the same attribute instances that the value properties read and write, so a
		/// change made through either path is seen by both.
		/// </summary>
		public IntegerAttribute UserIDAttribute
		{
			get {return userID;}
		}
		public BoolAttribute StaffPermissionAttribute
		{
			get {return staffPermission;}
		}
		public StringAttribute OutputFileLocationAttribute
		{
			get {return outputFileLocation;}
		}

		public PDOCache(){}
		public PDOCache(DataRow dataRow, DataColumnCollection dataColumns)
		{
			this.Populate(dataRow, dataColumns);
		}

		public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
		{
			SqlBinding.BindAttribute(dataRow, dataColumns["user_id"], userID);
			SqlBinding.BindAttribute(dataRow, dataColumns["staffpermission"], staffPermission);
			SqlBinding.BindAttribute(dataRow, dataColumns["output_file_location"], outputFileLocation);
		}
	}
}
