using System;
using System.Data;
using System.Drawing;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Represents a student's photograph.
	/// </summary>
	public class StudentPhoto
	{
		/// <summary>
		/// Both display names must be between 1 and 255 characters, so an empty name leaves the
		/// attribute invalid.
		/// </summary>
		private StringAttribute studentDisplayName = new StringAttribute(1,255, InformationDomainEnum.StuffPriviledged);
		private ObjectAttribute photo = new ObjectAttribute(InformationDomainEnum.StuffPriviledged);
		private StringAttribute studentDisplayNameForenameFirst = new StringAttribute(1, 255, InformationDomainEnum.StuffPriviledged);
		private EntityAttribute studentGenderAttribute = new EntityAttribute(InformationDomainEnum.StuffPriviledged, new AbstractCollectionReference(LookupCache.GetGenders));

		/// <summary>
		/// Constructor to make a copy of studentPhoto.
		/// </summary>
		/// <param name="studentPhoto">Photo to copy.</param>
		public StudentPhoto(StudentPhoto studentPhoto)
		{
			if (studentPhoto == null)
			{
				throw new ArgumentNullException("studentPhoto");
			}

			// A non-Image photo value becomes null.
			photo.Value = studentPhoto.PhotoAttribute.Value as Image;
			studentDisplayName.Value = studentPhoto.StudentDisplayNameAttribute.Value;
			studentDisplayNameForenameFirst.Value = studentPhoto.studentDisplayNameForenameFirst.Value;
			// The binding mode is set before Value so the gender is read through its ID attribute.
			studentGenderAttribute.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.USE_ID_ATTRIBUTE;
			studentGenderAttribute.Value = studentPhoto.studentGenderAttribute.Value;
		}

		/// <summary>
		/// Constructor to create an entity from an IStudBasic object.
		/// </summary>
		/// <param name="studentBasic">Student info.</param>
		public StudentPhoto(IStudBasic studentBasic)
		{
			if (studentBasic == null)
			{
				throw new ArgumentNullException("studentBasic");
			}

			photo.Value = studentBasic.PhotoAttribute.Value as Image;
			// The chosen name is passed as the forename, with the legal forename used as the
			// fallback.
			setDisplayName(studentBasic.SurnameAttribute.Value, studentBasic.ChosenNameAttribute.Value, studentBasic.LegalSurnameAttribute.Value, studentBasic.ForenameAttribute.Value);
			studentGenderAttribute.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.USE_ID_ATTRIBUTE;
			studentGenderAttribute.Value = studentBasic.GenderAttribute.Value;
		}

		/// <summary>
		/// Constructor to create an entity from an IStudentSummary object.
		/// </summary>
		/// <param name="studentSummary">Student info.</param>
		public StudentPhoto(IStudentSummary studentSummary)
		{
			if (studentSummary == null)
			{
				throw new ArgumentNullException("studentSummary");
			}

			photo.Value = studentSummary.Photo;
			setDisplayName(studentSummary.Surname, studentSummary.ChosenName, studentSummary.LegalSurname, studentSummary.Forename);
			studentGenderAttribute.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.USE_ID_ATTRIBUTE;
			studentGenderAttribute.Value = studentSummary.Gender;
		}

		/// <summary>
		/// Constructor to populate the entity from database.
		/// </summary>
		/// <param name="row">DataRow of the database table containing the values</param>
		public StudentPhoto(DataRow row)
		{
			if (row == null)
			{
				throw new ArgumentNullException("row");
			}

			SqlBinding.BindAttribute(row, "photo", photo);

			// Missing or null columns become empty strings rather than throwing.
			setDisplayName(GetValue(row, "surname"), GetValue(row, "chosen_forename"), GetValue(row, "legal_surname"), GetValue(row, "forename"));

			studentGenderAttribute.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.USE_ID_ATTRIBUTE;
			SqlBinding.BindAttribute(row, "gender", studentGenderAttribute);
		}

		private string GetValue(DataRow row, string columnName)
		{
			string value = string.Empty;
			DataColumn column = row.Table.Columns[columnName];
			if (column != null && !row.IsNull(column))
			{
				value = Convert.ToString(row[column]);
				if (value == null)
				{
					value = string.Empty;
				}
			}
			return value;
		}

		/// <summary>
		/// Preferred names fall back to legal ones when null or empty; for example "Smith" and "Jo"
		/// give "Smith, Jo" and "Jo Smith".
		/// </summary>
		private void setDisplayName(string surname, string forename, string legalSurname, string legalForename)
		{
			string surnameName = surname;
			string forenameName = forename;

			if (surnameName == null || surnameName == string.Empty)
			{
				surnameName = legalSurname;
			}
			if (forenameName == null || forenameName == string.Empty)
			{
				forenameName = legalForename;
			}

			if (surnameName == null)
			{
				surnameName = string.Empty;
			}
			if (forenameName == null)
			{
				forenameName = string.Empty;
			}

			// When only one name part is present, both display forms hold that part alone with no
			// separator.
			if (surnameName == string.Empty)
			{
				this.StudentDisplayNameAttribute.Value = forenameName;
				studentDisplayNameForenameFirst.Value = forenameName;
			}
			else if (forenameName == string.Empty)
			{
				this.StudentDisplayNameAttribute.Value = surnameName;
				studentDisplayNameForenameFirst.Value = surnameName;
			}
			else
			{
				StudentDisplayNameAttribute.Value = string.Format("{0}, {1}", surnameName, forenameName);
				studentDisplayNameForenameFirst.Value = string.Format("{0} {1}", forenameName, surnameName);
			}
		}

		/// <summary>
		/// The photo held by teh entity.
		/// </summary>
		public ObjectAttribute PhotoAttribute
		{
			get
			{
				return photo;
			}
		}

		/// <summary>
		/// The attribute for the displayable name of the student.
		/// </summary>
		public StringAttribute StudentDisplayNameAttribute
		{
			get
			{
				return this.studentDisplayName;
			}
		}

		/// <summary>
		/// The displayable name of the student.
		/// </summary>
		public string StudentDisplayName
		{
			get
			{
				return this.studentDisplayName.Value;
			}
		}

		/// <summary>
		/// The photograph.
		/// </summary>
		public Image Photo
		{
			get
			{
				// Throws InvalidCastException if the stored value is not an Image.
				return (Image) photo.Value;
			}
		}

		/// <summary>
		/// The attribute for the displayable name of the student when displayed in the form forename-then-surname.
		/// </summary>
		public StringAttribute StudentDisplayNameForenmaeFirstAttribute
		{
			get
			{
				return this.studentDisplayNameForenameFirst;
			}
		}

		/// <summary>
		/// The displayable name of the student when displayed in the form forename-then-surname.
		/// </summary>
		public string StudentDisplayNameForenameFirst
		{
			get
			{
				return this.studentDisplayNameForenameFirst.Value;
			}
		}

		/// <summary>
		/// The student'sgender.
		/// </summary>
		public EntityAttribute StudentGender
		{
			get
			{
				return this.studentGenderAttribute;
			}
		}
	}
}
