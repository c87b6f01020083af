/*
 * AccelerationLogProcessingStateTypes.cs
 * 
 * Contains defintions of state values that can be associated
 * with processing an acceleration log file.
 */

// Turn off warnings about properties that are not CLS-compliant.
#pragma warning disable 3008

using System;

namespace ImpactProcessor
{
    [CLSCompliant(true)]
    public enum AccelerationLogProcessingState
    {
        /// <summary>
        /// Pending is the first member with value 0, so default and uninitialized values read as
        /// Pending.
        /// </summary>
        Pending,
        Processing,
        Done,
        Error
    }
}
