/*
 * Pairs a person summary with one telephone, built either from two existing objects or from one
 * data row that both the Telephone and PersonSummary constructors read.
 */
using System.Data;

namespace SYMETRO.Entities
{
    public class PersonalTelephone
    {
        private PersonSummary person;
        private Telephone phone;
        public PersonSummary Person { get { return person; } }
        public Telephone Phone { get { return phone; } }

        public PersonalTelephone(DataRow row)
        {
            phone = new Telephone(row);
            person = new PersonSummary(row);
        }

        public PersonalTelephone(PersonSummary person, Telephone phone)
        {
            this.phone = phone;
            this.person = person;
        }
    }
}
