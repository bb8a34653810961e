// Stand-in for Cloud Firestore (Plugin.CloudFirestore), a server that cannot be had here: collections of
// documents kept in a JSON file in the device's data folder, with Firestore's query, order and update rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Plugin.CloudFirestore.Attributes;

namespace Plugin.CloudFirestore.Attributes
{
    /// <summary>The property holds the document's id; it is not stored as a field.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IdAttribute : Attribute
    {
    }

    /// <summary>The property is neither stored nor read.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoredAttribute : Attribute
    {
    }
}

namespace Plugin.CloudFirestore
{
    public static class CrossCloudFirestore
    {
        public static CloudFirestore Current { get; } = new CloudFirestore();
    }

    public class CloudFirestore
    {
        public Firestore Instance { get; } = new Firestore();
    }

    public class Firestore
    {
        static readonly object fileLock = new object();
        static readonly Random random = new Random();

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "firestore.json");

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new FieldResolver() });

        public CollectionReference Collection(string collectionPath) => new CollectionReference(collectionPath);

        /// <summary>Every collection with this id; the app keeps its collections at the top level.</summary>
        public Query CollectionGroup(string collectionId) => new Query(collectionId);

        /// <summary>Runs an action on the stored collections (collection name -> document id -> fields) and saves them if it changed them.</summary>
        internal static T Use<T>(Func<JObject, T> action)
        {
            lock (fileLock)
            {
                var text = File.Exists(FilePath) ? File.ReadAllText(FilePath) : "{}";
                var root = JObject.Parse(text);
                var result = action(root);
                if (root.ToString() != JObject.Parse(text).ToString())
                {
                    // written whole and then moved into place, so a stop halfway leaves the last good file
                    File.WriteAllText(FilePath + ".tmp", root.ToString());
                    File.Move(FilePath + ".tmp", FilePath, true);
                }
                return result;
            }
        }

        internal static JObject CollectionOf(JObject root, string name) =>
            root[name] as JObject ?? (JObject)(root[name] = new JObject());

        internal static string NewId()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            lock (random)
                return new string(Enumerable.Range(0, 20).Select(_ => chars[random.Next(chars.Length)]).ToArray());
        }

        internal static JObject Fields(object data) => JObject.FromObject(data, Serializer);

        class FieldResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Ignored |= member.IsDefined(typeof(IdAttribute)) || member.IsDefined(typeof(IgnoredAttribute));
                return property;
            }
        }
    }

    public class Query
    {
        protected readonly string collection;
        readonly List<(string field, JToken value)> filters = new List<(string, JToken)>();
        readonly List<(string field, bool descending)> orders = new List<(string, bool)>();

        internal Query(string collection)
        {
            this.collection = collection;
        }

        Query(Query query) : this(query.collection)
        {
            filters.AddRange(query.filters);
            orders.AddRange(query.orders);
        }

        public Query WhereEqualsTo(string field, object value)
        {
            var query = new Query(this);
            query.filters.Add((field, value == null ? JValue.CreateNull() : JToken.FromObject(value)));
            return query;
        }

        public Query OrderBy(string field, bool descending = false)
        {
            var query = new Query(this);
            query.orders.Add((field, descending));
            return query;
        }

        /// <summary>
        /// The documents whose fields equal every filter; ordered by the order fields in turn, then by id in the
        /// last order's direction. As in Firestore, a document without an order field is left out.
        /// </summary>
        public Task<QuerySnapshot> GetAsync()
        {
            var documents = Firestore.Use(root => Firestore.CollectionOf(root, collection).Properties()
                .Select(p => new DocumentSnapshot(p.Name, (JObject)p.Value))
                .Where(d => filters.All(f => JToken.DeepEquals(d.Data[f.field], f.value)))
                .Where(d => orders.All(o => d.Data[o.field] != null))
                .ToList());
            documents.Sort((a, b) =>
            {
                foreach (var (field, descending) in orders)
                {
                    var order = ((JValue)a.Data[field]).CompareTo((JValue)b.Data[field]);
                    if (order != 0)
                        return descending ? -order : order;
                }
                var byId = string.CompareOrdinal(a.Id, b.Id);
                return orders.Count > 0 && orders[orders.Count - 1].descending ? -byId : byId;
            });
            return Task.FromResult(new QuerySnapshot(documents));
        }
    }

    public class CollectionReference : Query
    {
        internal CollectionReference(string collection) : base(collection)
        {
        }

        public DocumentReference Document(string documentPath) => new DocumentReference(collection, documentPath);

        /// <summary>Stores the object's fields as a new document with a generated id.</summary>
        public Task<DocumentReference> AddAsync(object data)
        {
            var id = Firestore.NewId();
            Firestore.Use(root => Firestore.CollectionOf(root, collection)[id] = Firestore.Fields(data));
            return Task.FromResult(Document(id));
        }
    }

    public class DocumentReference
    {
        readonly string collection;

        internal DocumentReference(string collection, string id)
        {
            this.collection = collection;
            Id = id;
        }

        public string Id { get; }

        public Task<DocumentSnapshot> GetAsync() =>
            Task.FromResult(Firestore.Use(root => new DocumentSnapshot(Id, Firestore.CollectionOf(root, collection)[Id] as JObject)));

        /// <summary>Sets the object's fields in the document, leaving its other fields; fails where there is no document.</summary>
        public Task UpdateAsync(object data)
        {
            Firestore.Use(root =>
            {
                if (!(Firestore.CollectionOf(root, collection)[Id] is JObject document))
                    throw new InvalidOperationException($"NOT_FOUND: No document to update: {collection}/{Id}");
                foreach (var field in Firestore.Fields(data).Properties())
                    document[field.Name] = field.Value;
                return document;
            });
            return Task.CompletedTask;
        }

        public Task DeleteAsync()
        {
            Firestore.Use(root => Firestore.CollectionOf(root, collection).Remove(Id));
            return Task.CompletedTask;
        }
    }

    public class QuerySnapshot
    {
        internal QuerySnapshot(IEnumerable<DocumentSnapshot> documents)
        {
            Documents = documents;
        }

        public IEnumerable<DocumentSnapshot> Documents { get; }
    }

    public class DocumentSnapshot
    {
        internal DocumentSnapshot(string id, JObject data)
        {
            Id = id;
            Data = data;
        }

        public string Id { get; }

        internal JObject Data { get; }

        /// <summary>The document's fields as a T, its [Id] properties set to the document's id; default where there is no document.</summary>
        public T ToObject<T>()
        {
            if (Data == null)
                return default(T);
            var value = Data.ToObject<T>(Firestore.Serializer);
            foreach (var property in typeof(T).GetProperties().Where(p => p.IsDefined(typeof(IdAttribute)) && p.CanWrite))
                property.SetValue(value, Id);
            return value;
        }
    }
}
