using System;
using System.IO;
using System.Windows.Forms;

namespace Library
{
    /// <summary>
    /// Discards every message.
    /// </summary>
    public class Logger_Debug : Logger
    {

        public override void Print(string message)
        {
            //NOP
        }
    }
    public class Logger_MessageBox : Logger
    {

        public override void Print(string message)
        {
            MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
    /// <summary>
    /// Counts how many pixels have each color. If the image cannot be opened, Get returns null.
    /// </summary>
    public class Histogram
    {
        System.Collections.Generic.Dictionary<System.Drawing.Color, int> _histogram;
        public Histogram()
        {

        }
        public Histogram(string path)
        {
            try
            {
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(path))
                {

                    _histogram = new System.Collections.Generic.Dictionary<System.Drawing.Color, int>();

                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        for (int y = 0; y < bitmap.Height; y++)
                        {

                            // Pixels are read one at a time with GetPixel, so the time grows with
                            // the pixel count.
                            System.Drawing.Color pixel = bitmap.GetPixel(x, y);

                            if (_histogram.ContainsKey(pixel))
                            {
                                _histogram[pixel] = _histogram[pixel] + 1;
                            }
                            else
                            {
                                _histogram.Add(pixel, 1);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public System.Collections.Generic.Dictionary<System.Drawing.Color, int> Get()
        {
            return _histogram;
        }

        /// <summary>
        /// Stops as soon as the number of distinct colors exceeds treshold; with treshold 2, the
        /// third new color returns true. This replaces the stored histogram, so Get afterwards sees
        /// only the pixels counted so far. An unreadable file gives false.
        /// </summary>
        public bool HasMoreColors(string path, int treshold)
        {
            try
            {
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(path))
                {

                    _histogram = new System.Collections.Generic.Dictionary<System.Drawing.Color, int>();

                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        for (int y = 0; y < bitmap.Height; y++)
                        {

                            System.Drawing.Color pixel = bitmap.GetPixel(x, y);

                            if (_histogram.ContainsKey(pixel))
                            {
                                _histogram[pixel] = _histogram[pixel] + 1;
                            }
                            else
                            {
                                _histogram.Add(pixel, 1);
                            }

                            if (_histogram.Count > treshold)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }
    }
    public abstract class Logger
    {
        public abstract void Print(string message);
    }
    public class Logger_TextBox : Logger
    {
        TextBox _tb;
        public Logger_TextBox(TextBox tb)
        {
            this._tb = tb;
        }

        public override void Print(string message)
        {
            // The newline goes first, so each message sits on its own line and an empty box starts
            // with a blank line. WinForms requires this call on the thread that owns the TextBox.
            _tb.AppendText(Environment.NewLine);
            _tb.AppendText(message);
        }
    }
    public class Logger_TxtFile : Logger
    {
        string _path;
        readonly object threadLock = new object();

        public Logger_TxtFile(string path)
        {
            _path = path;
        }
        public override void Print(string message)
        {
            try
            {
                // The lock orders writes only within this instance. Two loggers on the same path
                // are not coordinated.
                lock (threadLock)
                {
                    // The timestamp uses local time in the current culture's format.
                    File.AppendAllText(_path, DateTime.Now.ToString() + ": " + message + Environment.NewLine);
                }

            }
            catch (Exception ex)
            {
                // A failed write is shown to the user and not rethrown, so Print never throws.
                MessageBox.Show(ex.GetType().ToString());
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
