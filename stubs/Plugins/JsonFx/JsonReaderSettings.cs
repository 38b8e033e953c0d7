// Stand-in for the JsonFx JSON library bundled with the A* pathfinding package (not served by any registry here).
using System;
using System.Collections.Generic;

namespace Pathfinding.Serialization.JsonFx
{
    // what the reader's and the writer's settings share: the converters asked first, in the order they were added
    public abstract class JsonConverterSettings
    {
        private readonly List<JsonConverter> converters = new List<JsonConverter>();

        public void AddTypeConverter(JsonConverter converter)
        {
            converters.Add(converter);
        }

        internal JsonConverter GetConverter(Type type)
        {
            foreach (JsonConverter c in converters)
            {
                if (c.CanConvert(type))
                {
                    return c;
                }
            }
            return null;
        }
    }

    public class JsonReaderSettings : JsonConverterSettings
    {
    }
}
