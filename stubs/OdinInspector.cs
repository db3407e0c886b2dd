// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector), which are not served here:
// FoldoutGroup only groups fields in Unity's inspector, so here it does nothing.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All)]
    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName) { }
    }
}
