// Stand-in for the JsonFx JSON library bundled with the A* pathfinding package (not served by any registry here).
using System;
using System.Collections.Generic;

namespace Pathfinding.Serialization.JsonFx
{
    public abstract class JsonConverter
    {
        public abstract bool CanConvert(Type t);

        public abstract Dictionary<string, object> WriteJson(Type type, object value);

        public abstract object ReadJson(Type type, Dictionary<string, object> value);
    }
}
