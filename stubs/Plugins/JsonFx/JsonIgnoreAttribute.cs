// Stand-in for the JsonFx JSON library bundled with the A* pathfinding package (not served by any registry here).
using System;

namespace Pathfinding.Serialization.JsonFx
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class JsonIgnoreAttribute : Attribute
    {
    }
}
