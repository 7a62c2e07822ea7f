/*
 * A list of person-and-telephone pairs, filled either from one person's telephone collection,
 * where every entry shares that person, or from a data table with one pair per row. Entries are
 * found by telephone ID or by position.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
    public class PersonalTelephones : System.Collections.CollectionBase
    {
        public PersonalTelephones() { }

        public PersonalTelephones(TelephoneCollection telephones, 
                                                            PersonSummary person)
        {
            for(int i=0; i<telephones.Value.Count; i++)
            {
                // The as-cast gives null for an entry that is not a Telephone, and that null is
                // still stored as the pair's phone.
                Telephone telephone = telephones.Value[i] as Telephone;
                this.List.Add(new PersonalTelephone(person, telephone));
            }
        }

        public PersonalTelephones(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                this.List.Add(new PersonalTelephone(row));
            }
        }

        /// <summary>
        /// Returns the position of the first entry whose phone ID matches, or -1 when none does.
        /// </summary>
        public int IndexOf(int telephoneID)
        {
            foreach (PersonalTelephone item in this.List)
            {
                if (telephoneID == item.Phone.ID)
                {
                    return this.List.IndexOf(item);
                }
            }
            return -1;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the index is outside the list.
        /// </summary>
        public Telephone Phone(int itemIndex)
        {
            return (this.List[itemIndex] as PersonalTelephone).Phone;
        }
        #region | Add |

        public int Add(PersonalTelephone item)
        {
            return this.List.Add(item);
        }
        #endregion

        #region | Remove |

        public void Remove(PersonalTelephone item)
        {
            this.List.Remove(item);
        }
        #endregion

        #region | Item |

        public PersonalTelephone Item(int itemIndex)
        {
            return this.List[itemIndex] as PersonalTelephone;
        }

        #endregion

    }
}
