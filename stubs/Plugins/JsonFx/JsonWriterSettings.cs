// Stand-in for the JsonFx JSON library bundled with the A* pathfinding package (not served by any registry here).
namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriterSettings : JsonConverterSettings
    {
    }
}
