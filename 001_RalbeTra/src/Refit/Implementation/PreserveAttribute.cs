using System;

namespace RalbeTraRefitInternalGenerated
{
    /// <summary>
    /// Marks the checked-in Refit client classes so a linker keeps them; Refit's generator would
    /// write this attribute beside the client it generates.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;

        public bool Conditional;
    }
}
