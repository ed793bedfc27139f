// Stands in for the JsonFx reader bundled with the A* Pathfinding Project: hands on to System.Text.Json.
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonReader
    {
        // JsonFx fills public fields, which System.Text.Json skips unless asked.
        private static JsonSerializerOptions m_options = new JsonSerializerOptions { IncludeFields = true };

        public static T Deserialize<T>(string value)
        {
            return JsonSerializer.Deserialize<T>(value, m_options);
        }
    }
}
