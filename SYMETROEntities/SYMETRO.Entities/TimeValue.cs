/*
 * A lookup entry with an id, code, description and active flag, adding nothing to AbstractLookup.
 */
namespace SYMETRO.Entities
{
    public class TimeValue : AbstractLookup
    {
        public TimeValue(int id, string code, string des, bool active)
            : base(id, code, des, active)
        {
        }
    }
}
