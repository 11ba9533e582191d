// Stand-in for JsonFx.Json (JsonReader, JsonWriter, JsonName, JsonIgnore) as the code calls it; the work is done by Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    /// <summary>Gives the JSON key of a field, property or enum member.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Enum, AllowMultiple = false)]
    public class JsonNameAttribute : Attribute
    {
        public string Name { get; private set; }
        public JsonNameAttribute(string jsonName) { Name = jsonName; }
    }

    /// <summary>Leaves a field or property out of the JSON.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class JsonIgnoreAttribute : Attribute
    {
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
        }
    }

    public static class JsonReader
    {
        public static object Deserialize(string value, Type type)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            return type == null ? JsonConvert.DeserializeObject(value, JsonFxSettings.Settings) : JsonConvert.DeserializeObject(value, type, JsonFxSettings.Settings);
        }

        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrEmpty(value))
                return default(T);
            return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
        }
    }

    /// <summary>JsonFx's rules: public fields and read-write properties, JsonName keys, JsonIgnore, a value equal to its [DefaultValue] left out, enums by name.</summary>
    internal class JsonFxSettings : DefaultContractResolver
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxSettings(),
            Converters = { new EnumNameConverter() },
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return base.GetSerializableMembers(objectType).Where(m => !(m is PropertyInfo p) || (p.CanWrite && p.GetIndexParameters().Length == 0)).ToList();
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            JsonNameAttribute name = member.GetCustomAttribute<JsonNameAttribute>();
            if (name != null)
                property.PropertyName = name.Name;
            if (member.GetCustomAttribute<JsonIgnoreAttribute>() != null)
                property.Ignored = true;
            property.DefaultValueHandling = member.GetCustomAttribute<DefaultValueAttribute>() != null ? DefaultValueHandling.Ignore : DefaultValueHandling.Include;
            if (member is PropertyInfo prop && prop.CanWrite)
                property.Writable = true;
            return property;
        }
    }

    /// <summary>Writes an enum as its name (or its JsonName) and reads a name or a number.</summary>
    internal class EnumNameConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return (Nullable.GetUnderlyingType(objectType) ?? objectType).IsEnum;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            string name = Enum.GetName(value.GetType(), value);
            if (name == null)
            {
                writer.WriteValue(Convert.ToInt64(value));
                return;
            }
            JsonNameAttribute jsonName = value.GetType().GetField(name).GetCustomAttribute<JsonNameAttribute>();
            writer.WriteValue(jsonName != null ? jsonName.Name : name);
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            Type enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
            if (reader.TokenType == JsonToken.Null)
                return null;
            if (reader.TokenType == JsonToken.Integer)
                return Enum.ToObject(enumType, Convert.ToInt64(reader.Value));
            string text = reader.Value.ToString();
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                JsonNameAttribute jsonName = field.GetCustomAttribute<JsonNameAttribute>();
                if (field.Name == text || (jsonName != null && jsonName.Name == text))
                    return field.GetValue(null);
            }
            return Enum.Parse(enumType, text, true);
        }
    }
}

namespace Pathfinding.Serialization.JsonFx
{
    /// <summary>The namespace that some scripts import for the same reader and writer.</summary>
    internal static class NamespaceMarker
    {
    }
}
