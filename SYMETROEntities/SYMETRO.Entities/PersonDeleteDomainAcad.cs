/*
 * Binds one academic event row (id, description, start and end) into attributes that are read-only
 * afterwards. ToString renders the academic year label from the start date.
 */
#region Using directives

using System;
using System.Data;

#endregion

namespace SYMETRO.Entities {
    public class PersonDeleteDomainAcad {

        protected IntegerAttribute eventID = new IntegerAttribute(InformationDomainEnum.Default);
        /// <summary>
        /// The description is declared with a length of 1 to 100 characters.
        /// </summary>
        protected StringAttribute description = new StringAttribute(1, 100, InformationDomainEnum.Default);
        protected DateAttribute eventStart = new DateAttribute(InformationDomainEnum.Default);
        protected DateAttribute eventEnd = new DateAttribute(InformationDomainEnum.Default);

        private DataRow row;

        public string Description {
            get { return description.Value; }
        }

        public int EventID {
            get { return eventID.Value; }
        }

        public DateTime EventStart {
            get { return eventStart.Value; }
        }

        public DateTime EventEnd {
            get { return eventEnd.Value; }
        }

        public PersonDeleteDomainAcad(DataRow row) {
            this.row = row;
            doPopulate(row);
        }

        private void doPopulate(DataRow dataRow) {
            SqlBinding.BindAttribute(dataRow, "description", description);
            SqlBinding.BindAttribute(dataRow, "eventID", eventID);
            SqlBinding.BindAttribute(dataRow, "eventStart", eventStart);
            SqlBinding.BindAttribute(dataRow, "eventEnd", eventEnd);
        }

        public override string ToString() {
            // Only the start year is used; a start in year N gives "N/N+1", and EventEnd plays no
            // part.
            return String.Format("{0}/{1}", EventStart.Year, EventStart.Year + 1);
        }
    }
}
