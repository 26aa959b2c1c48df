/*
 * Wraps Newtonsoft.Json's JsonConvert behind the plug-in's serializer interface, so generic
 * deserialization, runtime-typed deserialization and serialization all use its default settings.
 */
using System;
using VelraTro.Security.Hardware.LorviTix.Abstractions;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix
{
    public class ContentSerializer : Abstractions.IContentSerializer
    {
        public T Deserialize<T>(string value) => JsonConvert.DeserializeObject<T>(value);

        public object Deserialize(string value, Type type) => JsonConvert.DeserializeObject(value, type);

        public string Serialize<T>(T value) => JsonConvert.SerializeObject(value);
    }
}
