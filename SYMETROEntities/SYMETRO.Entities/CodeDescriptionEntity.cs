namespace SYMETRO.Entities
{
    /// <summary>
    /// Structure types.
    /// </summary>
	/// <remarks>Database entity type for records with direct access to code and description fields.</remarks>
	public class CodeDescriptionEntity : IIDCodeDescriptionEntity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SYMETRO.Entities.CodeDescriptionEntity"/> class.
		/// </summary>
		/// <param name="id">ID of entity.</param>
		/// <param name="code">Code.</param>
		/// <param name="description">Description.</param>
		public CodeDescriptionEntity(int id, string code, string description)
		{
			this.id = id;
			this.code = code;
			this.description = description;
		}
		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>Entity ID.</value>
		public int ID
		{
			get { return id; }
		}
		/// <summary>
		/// Gets the Code.
		/// </summary>
		/// <value>Entity Code. (Read only)</value>
		public string Code
		{
			get{ return code; }
		}
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>Entity description.</value>
		public string Description
		{
			get { return description; }
			set{ description = value; }
		}
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
        public override string ToString()
        {
            return Description;
        }

		private int id;
		private string description;
		/// <summary>
		/// Code defaults to empty but is replaced by whatever the constructor is passed, including
		/// null.
		/// </summary>
		private string code = "";
    }
}
