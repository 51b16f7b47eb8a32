// Stand-in for the Unity engine's JsonUtility (UnityEngine): Newtonsoft.Json with the engine's field rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Only the serialized fields (public or [SerializeField]), never properties; enums stay numbers.
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serialization.Fields(objectType).GroupBy(f => f.Name).Select(g => (MemberInfo)g.Last()).ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonContract CreateContract(Type objectType)
            {
                var c = base.CreateContract(objectType);
                if (typeof(Object).IsAssignableFrom(objectType)) c.Converter = new ObjectConverter();
                else if (c is JsonObjectContract oc && !objectType.IsValueType) oc.DefaultCreator = () => Serialization.New(objectType);
                return c;
            }
        }

        // Object references: a Sprite as its name, a ScriptableObject inline; other objects cannot be written.
        sealed class ObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override bool CanWrite => true;
            public override void WriteJson(JsonWriter w, object value, JsonSerializer s)
            {
                switch (value)
                {
                    // A Sprite is written as its name and a ScriptableObject as an inline object
                    // of its fields, unlike Unity's JsonUtility, which writes a reference to an
                    // engine object as its instance ID.
                    case Sprite sp when sp: w.WriteValue(sp.name); break;
                    case ScriptableObject so when so:
                        w.WriteStartObject();
                        foreach (var f in Serialization.Fields(so.GetType())) { w.WritePropertyName(f.Name); s.Serialize(w, f.GetValue(so)); }
                        w.WriteEndObject();
                        break;
                    default: w.WriteNull(); break;
                }
            }
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                var token = JToken.Load(r);
                if (t == typeof(Sprite) && token.Type == JTokenType.String) return new Sprite((string)token);
                return typeof(ScriptableObject).IsAssignableFrom(t) && token is JObject jo ? NewAsset(t, jo.ToString(), "") : null;
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, s_Settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);

        // A ScriptableObject as the engine loads one: created, its fields filled from the JSON, then its Awake.
        internal static ScriptableObject NewAsset(Type type, string json, string name)
        {
            var so = ScriptableObject.CreateInstance(type);
            so.name = name;
            FromJsonOverwrite(json, so);
            EngineHost.Call(so, "Awake");
            return so;
        }
    }
}
