// Stand-in for the JsonFx JSON library bundled with the A* pathfinding package (not served by any registry here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriter : IDisposable
    {
        private const int MaxDepth = 25;

        private readonly StringBuilder output;
        private readonly JsonWriterSettings settings = new JsonWriterSettings();
        private int depth;

        public JsonWriter(StringBuilder output)
        {
            this.output = output;
        }

        public JsonWriterSettings Settings
        {
            get { return settings; }
        }

        public static string Serialize(object value)
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonWriter(sb))
            {
                writer.Write(value);
            }
            return sb.ToString();
        }

        public void Write(object value)
        {
            Write(value, false);
        }

        protected virtual void Write(object value, bool isProperty)
        {
            if (value == null)
            {
                output.Append("null");
                return;
            }
            Type type = value.GetType();
            JsonConverter converter = settings.GetConverter(type);
            if (converter != null)
            {
                Write(converter.WriteJson(type, value), isProperty);
                return;
            }
            if (value is Enum)
            {
                Write((Enum)value);
                return;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String: Write((string)value); return;
                case TypeCode.Boolean: Write((bool)value); return;
                case TypeCode.Char: Write((char)value); return;
                case TypeCode.Byte: Write((byte)value); return;
                case TypeCode.SByte: Write((sbyte)value); return;
                case TypeCode.Int16: Write((short)value); return;
                case TypeCode.UInt16: Write((ushort)value); return;
                case TypeCode.Int32: Write((int)value); return;
                case TypeCode.UInt32: Write((uint)value); return;
                case TypeCode.Int64: Write((long)value); return;
                case TypeCode.UInt64: Write((ulong)value); return;
                case TypeCode.Single: Write((float)value); return;
                case TypeCode.Double: Write((double)value); return;
                case TypeCode.Decimal: Write((decimal)value); return;
                case TypeCode.DateTime: Write((DateTime)value); return;
            }
            Enter();
            if (value is IDictionary)
            {
                WriteDictionary((IDictionary)value);
            }
            else if (value is IEnumerable)
            {
                WriteArray((IEnumerable)value);
            }
            else
            {
                WriteObject(value, type);
            }
            depth--;
        }

        public virtual void Write(Enum value)
        {
            Write(value.ToString());
        }

        public virtual void Write(string value)
        {
            if (value == null)
            {
                output.Append("null");
                return;
            }
            output.Append('"');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': output.Append("\\\""); break;
                    case '\\': output.Append("\\\\"); break;
                    case '\b': output.Append("\\b"); break;
                    case '\f': output.Append("\\f"); break;
                    case '\n': output.Append("\\n"); break;
                    case '\r': output.Append("\\r"); break;
                    case '\t': output.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            output.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            output.Append(c);
                        }
                        break;
                }
            }
            output.Append('"');
        }

        public virtual void Write(bool value)
        {
            output.Append(value ? "true" : "false");
        }

        public virtual void Write(char value)
        {
            Write(value.ToString());
        }

        public virtual void Write(byte value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(sbyte value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(short value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(ushort value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(int value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(uint value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(long value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(ulong value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(float value)
        {
            if (float.IsNaN(value) || float.IsInfinity(value))
            {
                output.Append("null");
                return;
            }
            output.Append(value.ToString("R", CultureInfo.InvariantCulture));
        }

        public virtual void Write(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                output.Append("null");
                return;
            }
            output.Append(value.ToString("R", CultureInfo.InvariantCulture));
        }

        public virtual void Write(decimal value)
        {
            output.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public virtual void Write(DateTime value)
        {
            Write(value.ToString("o", CultureInfo.InvariantCulture));
        }

        private void Enter()
        {
            if (++depth > MaxDepth)
            {
                throw new JsonSerializationException("The maximum depth of " + MaxDepth + " was exceeded. Check for cycles in the object graph.");
            }
        }

        private void WriteDictionary(IDictionary dictionary)
        {
            output.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dictionary)
            {
                WriteName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), ref first);
                Write(entry.Value, true);
            }
            output.Append('}');
        }

        private void WriteArray(IEnumerable items)
        {
            output.Append('[');
            bool first = true;
            foreach (object item in items)
            {
                if (!first)
                {
                    output.Append(',');
                }
                first = false;
                Write(item, false);
            }
            output.Append(']');
        }

        private void WriteObject(object value, Type type)
        {
            output.Append('{');
            bool first = true;
            HashSet<string> names = new HashSet<string>();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!f.IsDefined(typeof(JsonIgnoreAttribute), true) && names.Add(f.Name))
                {
                    WriteName(f.Name, ref first);
                    Write(f.GetValue(value), true);
                }
            }
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.GetGetMethod() != null && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(JsonIgnoreAttribute), true) && names.Add(p.Name))
                {
                    WriteName(p.Name, ref first);
                    Write(p.GetValue(value, null), true);
                }
            }
            output.Append('}');
        }

        private void WriteName(string name, ref bool first)
        {
            if (!first)
            {
                output.Append(',');
            }
            first = false;
            Write(name);
            output.Append(':');
        }

        /// <summary>
        /// Does nothing in this stub; the JsonFx writer's Dispose disposes the text writer it
        /// wraps.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
