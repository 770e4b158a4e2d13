/*
 * Adds no members of its own to MergeableChange and only passes both constructors on, so vacation
 * changes keep the base's day range, day parts, counted days and group.
 */
using System;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Base of the vacation add and remove changes.
    /// </summary>
    public abstract class VacationChange : MergeableChange
    {
        protected VacationChange()
        {
        }

        /// <summary>
        /// Hands a stored record's id, year, month, document count and creator details unchanged to
        /// the base constructor.
        /// </summary>
        protected VacationChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }
    }
}
