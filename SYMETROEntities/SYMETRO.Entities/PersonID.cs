/*
 * Wraps an integer ID for the IIDEntity interface. The ID defaults to 0, can be changed after
 * construction, and comes with a description that is always empty.
 */
using System;

namespace SYMETRO.Entities
{
    public class PersonID : IIDEntity
    {
        protected int mID;

        public PersonID()
        {
            mID = 0;
        }
        public PersonID(int id)
        {
            mID = id;
        }
        public int ID 
        {
            get
            {
                return mID;
            }
            set
            {
                mID = value;
            }
        }

        /// <summary>
        /// Always returns an empty string, since this type carries no text of its own.
        /// </summary>
        public String Description
        {
            get
            {
                return "";
            }
        }
    }
}
