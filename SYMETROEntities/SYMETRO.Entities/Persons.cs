/*
 * An ArrayList with an Add overload that takes a Person. Other objects can still be added through
 * the inherited Add(object).
 */
using System.Collections;

namespace SYMETRO.Entities
{
    public class Persons : System.Collections.ArrayList
    {

        public Persons() 
        {
        }

        public int Add(Person p)
        {
            return base.Add(p);
        }
    }
}
