// Stand-in for the JsonFx JSON library bundled with the A* pathfinding package (not served by any registry here).
using System;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonSerializationException : InvalidOperationException
    {
        public JsonSerializationException(string message) : base(message)
        {
        }

        public JsonSerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
