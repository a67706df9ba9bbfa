/*
 * Enumerates the truncation styles, where kNone means no truncation.
 */
using UnityEngine;


namespace TimeManagerEngine
{
    public enum tk2dTrancateStyle
    {
        /// <summary>No truncate.</summary>
        kNone,
        kTrancateLeft,
        kTrancateCenter,
        kTrancateRight,
    }

}
