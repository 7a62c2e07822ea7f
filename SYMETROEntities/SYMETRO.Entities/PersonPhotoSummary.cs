/*
 * Extends a person summary with a photo ID and a photo object read from the same data row. Both
 * are tagged with the ReadPhotograph information domain.
 */
using System.Data;
using System.Drawing;

namespace SYMETRO.Entities
{
    public class PersonPhotoSummary : PersonSummary
    {
        private IntegerAttribute photo_id = new IntegerAttribute(1, InformationDomainEnum.ReadPhotograph);
        private ObjectAttribute photo = new ObjectAttribute(InformationDomainEnum.ReadPhotograph);

        public PersonPhotoSummary(DataRow row) : base (row)
        {
            // Binds the columns named photo_id and photo, after the base constructor has already
            // bound the summary columns from this row.
            SqlBinding.BindAttribute(row, "photo_id", photo_id);
            SqlBinding.BindAttribute(row, "photo", photo);
        }

        public IntegerAttribute PhotoIDAttribute { get { return photo_id; } }
        public ObjectAttribute PhotoAttribute { get { return photo; } }

        public int PhotoID { get { return photo_id.Value; } }
        /// <summary>
        /// Casts the stored object to Bitmap. A non-null value of another type throws
        /// InvalidCastException.
        /// </summary>
        public Bitmap Photo { get { return (Bitmap)photo.Value; } }
    }
}
