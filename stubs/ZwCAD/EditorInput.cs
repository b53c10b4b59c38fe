// Stand-in of ZWCAD's editor, written from what the plug-in calls: not ZWCAD itself.
// The command line is a text console: a prompt writes its message to standard output and reads
// one line of standard input. A point is x,y or x,y,z; an entity is its handle; an empty line is
// Enter and the end of input is Esc.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.EditorInput
{
    /// <summary>
    /// This enum lacks ZWCAD's Keyword status, so no prompt here can report a keyword typed in
    /// place of a point or entity.
    /// </summary>
    public enum PromptStatus
    {
        OK,
        None,
        Cancel,
        Error
    }

    public class KeywordCollection : List<string>
    {
        public string GetDisplayString(bool showNoDefault)
        {
            return Count == 0 ? "" : " [" + string.Join("/", this) + "]";
        }

        internal string Find(string input)
        {
            return this.FirstOrDefault(k => k.Equals(input, StringComparison.OrdinalIgnoreCase));
        }
    }

    public abstract class PromptOptions
    {
        public string Message { get; set; }
        public bool AllowNone { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();

        protected PromptOptions(string message)
        {
            Message = message;
        }
    }

    public class PromptPointOptions : PromptOptions
    {
        /// <summary>
        /// UseBasePoint and BasePoint are read nowhere in this stub, whereas ZWCAD draws a
        /// rubber-band line from the base point while the user picks.
        /// </summary>
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }

        public PromptPointOptions(string message) : base(message)
        {
        }
    }

    public class PromptEntityOptions : PromptOptions
    {
        public string RejectMessage { get; private set; }

        public PromptEntityOptions(string message) : base(message)
        {
        }

        public void SetRejectMessage(string message)
        {
            RejectMessage = message;
        }
    }

    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message)
        {
        }
    }

    public class SelectionTextInputEventArgs : EventArgs
    {
    }

    public delegate void SelectionTextInputEventHandler(object sender, SelectionTextInputEventArgs e);

    public class PromptSelectionOptions : PromptOptions
    {
        public string MessageForAdding { get; set; }
        public string MessageForRemoval { get; set; }

        public event SelectionTextInputEventHandler KeywordInput;

        public PromptSelectionOptions() : base("")
        {
        }

        internal void OnKeyword()
        {
            // The event args carry no text here, whereas ZWCAD's hold the typed keyword as Input,
            // so a handler here cannot tell which keyword raised the event.
            KeywordInput?.Invoke(this, new SelectionTextInputEventArgs());
        }
    }

    public class PromptResult
    {
        public PromptStatus Status { get; internal set; }
        public string StringResult { get; internal set; }
    }

    public class PromptPointResult : PromptResult
    {
        public Point3d Value { get; internal set; }
    }

    public class PromptEntityResult : PromptResult
    {
        public ObjectId ObjectId { get; internal set; }
    }

    public class SelectedObject
    {
        public ObjectId ObjectId { get; }

        internal SelectedObject(ObjectId id)
        {
            ObjectId = id;
        }
    }

    public class SelectionSet : List<SelectedObject>
    {
        public static SelectionSet FromObjectIds(ObjectId[] ids)
        {
            SelectionSet ss = new SelectionSet();
            ss.AddRange(ids.Select(id => new SelectedObject(id)));
            return ss;
        }
    }

    public class PromptSelectionResult
    {
        public PromptStatus Status { get; internal set; }
        public SelectionSet Value { get; internal set; }
    }

    public class Editor
    {
        public Document Document { get; }

        internal Editor(Document document)
        {
            Document = document;
        }

        public void WriteMessage(string message)
        {
            Console.Write(message);
        }

        /// <summary>the answer to a prompt, null for Esc</summary>
        string ask(string message)
        {
            Console.Write(message);
            string line = Console.In.ReadLine();
            return line?.Trim();
        }

        /// <summary>asks until accept takes the answer (null: it does not); Enter is None, Esc Cancel</summary>
        T prompt<T>(string message, Func<string, T> accept, string invalid) where T : PromptResult, new()
        {
            while (true)
            {
                string line = ask(message);
                if (line == null)
                {
                    return new T { Status = PromptStatus.Cancel };
                }
                if (line.Length == 0)
                {
                    return new T { Status = PromptStatus.None };
                }
                T result = accept(line);
                if (result != null)
                {
                    result.Status = PromptStatus.OK;
                    return result;
                }
                WriteMessage("\n" + invalid + "\n");
            }
        }

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            return prompt(options.Message, line =>
            {
                // options.Keywords is not consulted, so a keyword typed at a point prompt is
                // rejected as an invalid point, whereas ZWCAD would return it with the Keyword
                // status.
                double[] c = line.Split(',').Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : double.NaN).ToArray();
                if ((c.Length == 2 || c.Length == 3) && !c.Any(double.IsNaN))
                {
                    return new PromptPointResult { Value = new Point3d(c[0], c[1], c.Length == 3 ? c[2] : 0) };
                }
                return null;
            }, "Invalid point.");
        }

        Entity find(string handle)
        {
            long value;
            if (!long.TryParse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return null;
            }
            Entity entity = Document.Database.Find(value) as Entity;
            return entity == null || entity.IsErased ? null : entity;
        }

        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            return prompt(options.Message, line =>
            {
                Entity entity = find(line);
                return entity == null ? null : new PromptEntityResult { ObjectId = entity.ObjectId };
            }, options.RejectMessage ?? "No object found.");
        }

        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            return prompt(options.Message + options.Keywords.GetDisplayString(true) + ": ", line =>
            {
                string keyword = options.Keywords.Find(line);
                return keyword == null ? null : new PromptResult { StringResult = keyword };
            }, "Invalid option keyword.");
        }

        /// <summary>handles separated by spaces, line after line, until an empty line; a keyword raises KeywordInput</summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options)
        {
            List<ObjectId> picked = new List<ObjectId>();
            while (true)
            {
                string line = ask(options.MessageForAdding + ": ");
                if (line == null)
                {
                    return new PromptSelectionResult { Status = PromptStatus.Cancel };
                }
                if (line.Length == 0)
                {
                    return picked.Count == 0
                        ? new PromptSelectionResult { Status = PromptStatus.Error }
                        : new PromptSelectionResult { Status = PromptStatus.OK, Value = SelectionSet.FromObjectIds(picked.ToArray()) };
                }
                if (options.Keywords.Find(line) != null)
                {
                    options.OnKeyword();
                    continue;
                }
                foreach (string handle in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Entity entity = find(handle);
                    if (entity == null)
                    {
                        WriteMessage("\n" + handle + ": no object found.\n");
                    }
                    else if (!picked.Contains(entity.ObjectId))
                    {
                        picked.Add(entity.ObjectId);
                    }
                }
            }
        }

        /// <summary>every entity of the current space</summary>
        public PromptSelectionResult SelectAll()
        {
            ObjectId[] ids = ((BlockTableRecord)Document.Database.CurrentSpaceId.Object).ToArray();
            return ids.Length == 0
                ? new PromptSelectionResult { Status = PromptStatus.Error }
                : new PromptSelectionResult { Status = PromptStatus.OK, Value = SelectionSet.FromObjectIds(ids) };
        }

        /// <summary>ZWCAD's own commands are not performed: the command and its arguments are written out</summary>
        public void Command(params object[] parameter)
        {
            IEnumerable<object> values = parameter.SelectMany(p => p is ResultBuffer rb ? rb.Select(v => v.Value) : new[] { p });
            Console.WriteLine("\nCommand: " + string.Join(" ", values.Select(format)));
        }

        static string format(object value)
        {
            if (value is SelectionSet ss)
            {
                return string.Join(" ", ss.Select(o => o.ObjectId.Handle.ToString()));
            }
            if (value is string s && s.Length == 0)
            {
                return "\"\"";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
