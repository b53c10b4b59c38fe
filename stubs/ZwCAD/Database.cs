// Stand-in of ZWCAD's drawing database, written from what the plug-in calls: not ZWCAD itself.
// Objects live in memory; an ObjectId leads to its object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public struct Handle
    {
        public long Value { get; }

        public Handle(long value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value.ToString("X");
        }
    }

    public struct ObjectId
    {
        internal DBObject Object { get; }

        internal ObjectId(DBObject obj)
        {
            Object = obj;
        }

        public static ObjectId Null => new ObjectId();
        public bool IsNull => Object == null;
        public Handle Handle => IsNull ? new Handle(0) : Object.Handle;
        public Database Database => Object?.Database;

        public static bool operator ==(ObjectId a, ObjectId b) => a.Object == b.Object;
        public static bool operator !=(ObjectId a, ObjectId b) => a.Object != b.Object;
        public override bool Equals(object o) => o is ObjectId id && id == this;
        public override int GetHashCode() => Object == null ? 0 : Object.GetHashCode();
    }

    public class ObjectIdCollection : List<ObjectId>
    {
        public ObjectIdCollection()
        {
        }

        public ObjectIdCollection(ObjectId[] ids) : base(ids)
        {
        }
    }

    public class DBObjectCollection : List<DBObject>
    {
    }

    public abstract class DBObject
    {
        internal Database _db;
        long _handle;

        public ObjectId ObjectId => _db == null ? ObjectId.Null : new ObjectId(this);
        public ObjectId Id => ObjectId;
        public Handle Handle => new Handle(_handle);
        public Database Database => _db;
        public bool IsErased { get; private set; }
        public ResultBuffer XData { get; set; }

        internal virtual void Register(Database db)
        {
            if (_db != null)
            {
                return;
            }
            _db = db;
            _handle = db.NewHandle(this);
        }

        public void Erase()
        {
            IsErased = true;
        }

        /// <summary>
        /// Does nothing here. In ZWCAD it turns an object opened for read into one open for write.
        /// </summary>
        public void UpgradeOpen()
        {
        }

        /// <summary>the XData group of that application, from its 1001 entry to the next one</summary>
        public ResultBuffer GetXDataForApplication(string appName)
        {
            if (XData == null)
            {
                return null;
            }
            List<TypedValue> values = XData.SkipWhile(v => !(v.TypeCode == 1001 && appName.Equals(v.Value))).ToList();
            if (values.Count == 0)
            {
                return null;
            }
            return new ResultBuffer(values.Take(1).Concat(values.Skip(1).TakeWhile(v => v.TypeCode != 1001)).ToArray());
        }

        public virtual object Clone()
        {
            DBObject copy = (DBObject)MemberwiseClone();
            copy._db = null;
            copy._handle = 0;
            copy.IsErased = false;
            return copy;
        }
    }

    public class Database : IDisposable
    {
        long _nextHandle = 1;
        Dictionary<long, DBObject> _objects = new Dictionary<long, DBObject>();
        BlockTable _blocks;
        LayerTable _layers;
        DBDictionary _groups;

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId => _blocks.ObjectId;
        public ObjectId LayerTableId => _layers.ObjectId;
        public ObjectId GroupDictionaryId => _groups.ObjectId;
        public ObjectId CurrentSpaceId => _blocks[BlockTableRecord.ModelSpace];
        /// <summary>
        /// Always null here, while ZWCAD returns the block set as the first dimension arrowhead.
        /// </summary>
        public ObjectId Dimblk1 => ObjectId.Null;

        /// <summary>a new drawing: model space, layer "0" and the group dictionary</summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            // Both constructor flags are ignored here, and every database gets model space, layer
            // "0" and a group dictionary. In ZWCAD, buildDefaultDrawing false gives an empty
            // database meant for ReadDwgFile.
            TransactionManager = new TransactionManager();
            _blocks = new BlockTable();
            _blocks.Register(this);
            _layers = new LayerTable();
            _layers.Register(this);
            _groups = new DBDictionary();
            _groups.Register(this);
            _blocks.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            _layers.Add(new LayerTableRecord { Name = "0" });
        }

        public void Dispose()
        {
        }

        internal long NewHandle(DBObject obj)
        {
            _objects[_nextHandle] = obj;
            return _nextHandle++;
        }

        internal DBObject Find(long handle)
        {
            DBObject obj;
            return _objects.TryGetValue(handle, out obj) ? obj : null;
        }

        /// <summary>the templates are blank placeholders: a file that exists reads as an empty drawing</summary>
        public void ReadDwgFile(string fileName, FileShare share, bool allowCPConversion, string password)
        {
            // Only checks that the file exists. Unlike ZWCAD, it reads nothing into this database,
            // so a later Insert from it copies no entities.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("eFileNotFound", fileName);
            }
        }

        /// <summary>defines block name from the model space of source</summary>
        public ObjectId Insert(string blockName, Database source, bool preserveSourceDatabase)
        {
            BlockTableRecord btr = new BlockTableRecord { Name = blockName };
            _blocks.Add(btr);
            foreach (ObjectId id in (BlockTableRecord)source._blocks[BlockTableRecord.ModelSpace].Object)
            {
                btr.AppendEntity((Entity)id.Object.Clone());
            }
            return btr.ObjectId;
        }
    }

    public class TransactionManager
    {
        internal List<Transaction> Open = new List<Transaction>();

        public Transaction StartTransaction()
        {
            Transaction tr = new Transaction(this);
            Open.Add(tr);
            return tr;
        }
    }

    /// <summary>one disposed without Commit erases what was added in it</summary>
    public class Transaction : IDisposable
    {
        TransactionManager _manager;
        List<DBObject> _added = new List<DBObject>();
        bool _done;

        internal Transaction(TransactionManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// The mode is ignored and the same in-memory object is returned, so writing to an object
        /// opened for read raises no error here, unlike ZWCAD.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            if (id.IsNull)
            {
                throw new ArgumentException("eNullObjectId");
            }
            return id.Object;
        }

        /// <summary>
        /// The add flag is ignored here, while in ZWCAD false takes the object back out of the
        /// transaction.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            _added.Add(obj);
        }

        public void Commit()
        {
            if (_done)
            {
                return;
            }
            int i = _manager.Open.IndexOf(this);
            if (i > 0)
            {
                _manager.Open[i - 1]._added.AddRange(_added);
            }
            close();
        }

        /// <summary>
        /// Disposing without Commit only erases objects passed to AddNewlyCreatedDBObject. ZWCAD
        /// also rolls back changes made to existing objects, which this stub keeps.
        /// </summary>
        public void Dispose()
        {
            if (_done)
            {
                return;
            }
            _added.ForEach(o => o.Erase());
            close();
        }

        void close()
        {
            _done = true;
            _manager.Open.Remove(this);
        }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public abstract class SymbolTable : DBObject
    {
        List<SymbolTableRecord> _records = new List<SymbolTableRecord>();

        SymbolTableRecord find(string name)
        {
            return _records.FirstOrDefault(r => !r.IsErased && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Has(string name)
        {
            return find(name) != null;
        }

        public ObjectId this[string name]
        {
            get
            {
                SymbolTableRecord r = find(name);
                if (r == null)
                {
                    throw new KeyNotFoundException(name);
                }
                return r.ObjectId;
            }
        }

        protected ObjectId add(SymbolTableRecord record)
        {
            record.Register(_db);
            _records.Add(record);
            return record.ObjectId;
        }
    }

    public class BlockTable : SymbolTable
    {
        public ObjectId Add(BlockTableRecord record) => add(record);
    }

    public class LayerTable : SymbolTable
    {
        public ObjectId Add(LayerTableRecord record) => add(record);
    }

    public class LayerTableRecord : SymbolTableRecord
    {
        public Colors.Color Color { get; set; } = Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, 7);
    }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";

        List<Entity> _entities = new List<Entity>();

        public Point3d Origin { get; set; }

        public ObjectId AppendEntity(Entity entity)
        {
            entity.Register(_db);
            _entities.Add(entity);
            return entity.ObjectId;
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            return _entities.Where(e => !e.IsErased).Select(e => e.ObjectId).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct DBDictionaryEntry
    {
        public ObjectId Value { get; }

        internal DBDictionaryEntry(ObjectId value)
        {
            Value = value;
        }
    }

    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        Dictionary<string, DBObject> _items = new Dictionary<string, DBObject>();
        int _anonymous;

        /// <summary>the key "*" stands for a new anonymous name</summary>
        public ObjectId SetAt(string key, DBObject value)
        {
            if (key == "*")
            {
                key = "*A" + ++_anonymous;
            }
            value.Register(_db);
            _items[key] = value;
            if (value is Group group)
            {
                group.Name = key;
            }
            return value.ObjectId;
        }

        public IEnumerator<DBDictionaryEntry> GetEnumerator()
        {
            return _items.Where(i => !i.Value.IsErased).Select(i => new DBDictionaryEntry(i.Value.ObjectId)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Group : DBObject
    {
        List<ObjectId> _ids = new List<ObjectId>();

        public string Name { get; internal set; }
        public bool IsAnonymous { get; private set; }

        /// <summary>
        /// Description and selectable are discarded here, while a ZWCAD group keeps both.
        /// </summary>
        public Group(string description, bool selectable)
        {
        }

        public void SetAnonymous()
        {
            IsAnonymous = true;
        }

        /// <summary>a member is held once</summary>
        public void Append(ObjectId id)
        {
            if (!_ids.Contains(id))
            {
                _ids.Add(id);
            }
        }

        public void Append(ObjectIdCollection ids)
        {
            ids.ForEach(Append);
        }

        public ObjectId[] GetAllEntityIds()
        {
            return _ids.Where(id => !id.IsNull && !id.Object.IsErased).ToArray();
        }
    }

    public struct TypedValue
    {
        public short TypeCode { get; }
        public object Value { get; }

        public TypedValue(int typeCode, object value)
        {
            TypeCode = (short)typeCode;
            Value = value;
        }
    }

    public class ResultBuffer : IEnumerable<TypedValue>
    {
        List<TypedValue> _values = new List<TypedValue>();

        public ResultBuffer(params TypedValue[] values)
        {
            _values.AddRange(values);
        }

        public void Add(TypedValue value)
        {
            _values.Add(value);
        }

        public TypedValue[] AsArray()
        {
            return _values.ToArray();
        }

        public IEnumerator<TypedValue> GetEnumerator() => _values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
