/*
 * Declares a collection of contact relations, with add, remove, access by index, the raw list, its
 * validation errors and clearing of change flags.
 */
using System.Collections;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Collection of contact relations
    /// </summary>
    public interface IContactRelations
    {
        void Add(IContactRelation contactRelation);
        void Remove(IContactRelation contactRelation);
        IContactRelation Item(int index);
        IList Value { get; }
        ValidationErrors ValidationErrors { get; }
        void ClearChangeFlags();
    }
}
