// Stand-in for the JsonFx JSON library bundled with the A* pathfinding package (not served by any registry here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonReader
    {
        private readonly string input;
        private readonly JsonReaderSettings settings;

        public JsonReader(string input, JsonReaderSettings settings)
        {
            this.input = input;
            this.settings = settings ?? new JsonReaderSettings();
        }

        public static T Deserialize<T>(string value)
        {
            object result = new JsonReader(value, new JsonReaderSettings()).Deserialize(typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public object Deserialize(Type type)
        {
            if (input == null || input.Trim().Length == 0)
            {
                return null;
            }
            JToken token;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(input)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    token = JToken.ReadFrom(reader);
                }
            }
            catch (JsonException e)
            {
                // Parse errors leave this stub as JsonSerializationException. JsonFx itself throws
                // JsonDeserializationException, a subclass of JsonSerializationException that also
                // carries the position in the text, so a catch written only for that subclass
                // never runs here.
                throw new JsonSerializationException(e.Message, e);
            }
            return Coerce(ToPlain(token), type);
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        dict[p.Name] = ToPlain(p.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    JArray array = (JArray)token;
                    object[] items = new object[array.Count];
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = ToPlain(array[i]);
                    }
                    return items;
                case JTokenType.Integer:
                    object n = ((JValue)token).Value;
                    if (n is BigInteger)
                    {
                        return (double)(BigInteger)n;
                    }
                    long l = Convert.ToInt64(n, CultureInfo.InvariantCulture);
                    if (l >= int.MinValue && l <= int.MaxValue)
                    {
                        return (int)l;
                    }
                    return l;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }

        private object Coerce(object value, Type type)
        {
            if (type == null || type == typeof(object) || value == null)
            {
                return value;
            }
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                return Coerce(value, underlying);
            }
            Dictionary<string, object> dict = value as Dictionary<string, object>;
            if (dict != null)
            {
                JsonConverter converter = settings.GetConverter(type);
                if (converter != null)
                {
                    return converter.ReadJson(type, dict);
                }
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                if (value is string)
                {
                    return Enum.Parse(type, (string)value, true);
                }
                return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (dict != null)
            {
                return ReadObject(dict, type);
            }
            object[] items = value as object[];
            if (items != null)
            {
                return ReadArray(items, type);
            }
            try
            {
                if (type == typeof(DateTime))
                {
                    return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new JsonSerializationException("Cannot convert " + value.GetType().Name + " '" + value + "' to " + type.FullName, e);
            }
        }

        private object ReadArray(object[] items, Type type)
        {
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Coerce(items[i], elementType), i);
                }
                return array;
            }
            Type itemType = GenericArgument(type, typeof(IEnumerable<>), 0);
            if (itemType == null)
            {
                throw new JsonSerializationException("Cannot read an array into " + type.FullName);
            }
            IList list = (IList)Activator.CreateInstance(type.IsInterface ? typeof(List<>).MakeGenericType(itemType) : type);
            foreach (object item in items)
            {
                list.Add(Coerce(item, itemType));
            }
            return list;
        }

        private object ReadObject(Dictionary<string, object> dict, Type type)
        {
            Type keyType = GenericArgument(type, typeof(IDictionary<,>), 0);
            if (keyType != null)
            {
                Type valueType = GenericArgument(type, typeof(IDictionary<,>), 1);
                IDictionary result = (IDictionary)Activator.CreateInstance(type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(keyType, valueType) : type);
                foreach (KeyValuePair<string, object> pair in dict)
                {
                    result[Coerce(pair.Key, keyType)] = Coerce(pair.Value, valueType);
                }
                return result;
            }
            object target = Activator.CreateInstance(type, true);
            foreach (KeyValuePair<string, object> pair in dict)
            {
                FieldInfo f = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (f != null && !f.IsLiteral && !f.IsDefined(typeof(JsonIgnoreAttribute), true))
                {
                    object v = Coerce(pair.Value, f.FieldType);
                    if (v != null || !f.FieldType.IsValueType)
                    {
                        f.SetValue(target, v);
                    }
                    continue;
                }
                PropertyInfo p = FindProperty(type, pair.Key);
                if (p != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(JsonIgnoreAttribute), true))
                {
                    object v = Coerce(pair.Value, p.PropertyType);
                    if (v != null || !p.PropertyType.IsValueType)
                    {
                        p.SetValue(target, v, null);
                    }
                }
            }
            return target;
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.Name == name)
                {
                    return p;
                }
            }
            return null;
        }

        private static Type GenericArgument(Type type, Type generic, int index)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == generic)
            {
                return type.GetGenericArguments()[index];
            }
            foreach (Type i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == generic)
                {
                    return i.GetGenericArguments()[index];
                }
            }
            return null;
        }
    }
}
