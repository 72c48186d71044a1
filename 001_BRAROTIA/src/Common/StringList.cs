/*
 * A list of strings in which adding, inserting or assigning a multi-line string stores each of its
 * lines as a separate entry. The entries can also be read or replaced as one newline-joined Text,
 * as a single delimited CommaText line with quoting, or through streams and files. Text and the
 * load methods go through the splitting Add, while saving writes each entry as one line in the
 * chosen StorageEncoding. Add, Insert and the indexer hide the List<string> members rather than
 * override them, so calls made through a List<string> or IList<string> reference skip the
 * splitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace BRAROTIA.Common
{
    /// <summary>
    /// StringList class
    /// </summary>
    public class StringList : List<string>
    {

        /// <summary>
        /// Used only by SaveToStream. The default, UnicodeEncoding, is UTF-16 little-endian.
        /// </summary>
        private StorageEncoding _storageEncoding = StorageEncoding.Unicode;
        public StringList() { }

        public StringList(string value) { Text = value; }



        /// <summary>
        /// Assigning a multi-line value replaces the entry at index with the first line and inserts
        /// the rest after it: for ["a","b"], this[0] = "x\ny" gives ["x","y","b"]. An empty value
        /// yields no lines and leaves the list unchanged.
        /// </summary>
        public string this[int index]
        {
            get { return base[index]; }
            set
            {
                using (StringReader reader = new StringReader(value))
                {
                    string line;
                    int i = 0;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (i == 0) base[index] = line;
                        else base.Insert(index + i, line);
                        i++;
                    }
                }
                
            }
        }

        public StorageEncoding StorageEncoding
        {
            get { return _storageEncoding; }
            set { _storageEncoding = value; }
        }

        public virtual void LoadFromStream(Stream stream)
        {
            // Rewinds the stream and replaces the contents, unlike the two-argument overload,
            // which reads from the current position.
            stream.Position = 0;
            LoadFromStream(stream, false);
        }

        public string DelimitedText { get; set; }

        private char _delimiter = ',';

        public char Delimiter
        {
            get { return _delimiter; }
            set { _delimiter = value; }
        }

        private char _quoteChar = '"';

        public char QuoteChar
        {
            get { return _quoteChar; }
            set { _quoteChar = value; }
        }



        public string CommaText
        {
            get
            {
                // Joins entries with Delimiter and no spaces. Every QuoteChar inside an entry is
                // doubled, and an entry is wrapped in QuoteChar only when it contains Delimiter,
                // so ["a", "b,c"] becomes a,"b,c".
                StringBuilder tempString = new StringBuilder();
                foreach (string line in this)
                {
                    StringBuilder tempLine = new StringBuilder();
                    bool delimiterFound = false;

                    if (tempString.Length > 0)
                        tempString.Append(Delimiter);
                    //process non escape words
                    foreach (char character in line)
                    {
                        if (character == QuoteChar)
                            tempLine.Append(new[] { QuoteChar, QuoteChar });
                        else
                            tempLine.Append(character);
                        if (character == Delimiter)
                            delimiterFound = true;
                    }
                    if (!delimiterFound)
                        tempString.Append(tempLine.ToString());
                    else
                        tempString.Append(QuoteChar + tempLine.ToString() + QuoteChar);

                }
                return tempString.ToString();
            }
            set
            {
                // The value is first split into lines through Text. Each line is then scanned into
                // fields, and the fields from all lines go into one list; a blank line adds no
                // field.
                Text = value;

                List<string> tempList = new List<string>();
                foreach (string line in this)
                {
                    StringBuilder tempString = new StringBuilder();
                    bool quoteFlag = false;
                    bool fieldStarted = false;
                    for (int i = 0; i < line.Length; i++)
                    {
                        // Spaces before a field starts are dropped, while spaces inside a field
                        // are kept.
                        if (line[i] == ' ' && !fieldStarted)
                            continue;
                        //check for embedded quotes
                        if (line[i] == QuoteChar && i < line.Length - 1 && line[i + 1] == QuoteChar)
                        {
                            tempString.Append(QuoteChar);
                            fieldStarted = true;
                            continue;
                        }
                        //check for containing characters
                        if (line[i] == QuoteChar && !quoteFlag && !fieldStarted)
                        {
                            // A QuoteChar that opens a field starts quoted mode, in which
                            // Delimiter is kept as data.
                            quoteFlag = true;
                            fieldStarted = true;
                            continue;
                        }
                        if (line[i] == QuoteChar && quoteFlag)
                        {

                            // The closing quote ends quoted mode. At the end of the line it also
                            // completes the field.
                            if (i == line.Length - 1)
                                tempList.Add(tempString.ToString());
                            quoteFlag = false;
                            continue;
                        }
                        
                              
                        // Outside quotes, the last character or a Delimiter completes the field.
                        // Tracing a, "b,c",d: the first comma adds a, the space is skipped, the
                        // quoted comma is kept, the next comma adds b,c, and the final d is
                        // appended and added, giving [a, b,c, d].
                        if (i == line.Length - 1 || (line[i] == Delimiter))
                        {           //we hav reached the end
                                    //or
                                    //reached a delimiter
                            if (!quoteFlag)
                            {
                                //we add upto this point
                                if (i == line.Length-1 && line[i] != Delimiter )
                                    tempString.Append(line[i]);
                                tempList.Add(tempString.ToString());
                                fieldStarted = false;
                                tempString.Clear();
                                continue;
                            }

                        }
                        tempString.Append(line[i]);
                        if (i == line.Length - 1)
                            tempList.Add(tempString.ToString());
                        fieldStarted = true;
                    }
                }
                // base.Add stores each parsed field as it is, bypassing the line splitting of Add.
                Clear();
                foreach (string s in tempList)
                    base.Add(s);
            }

        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get
            {
                // Entries are joined with Environment.NewLine, and no line break follows the last
                // entry.
                StringBuilder tempString = new StringBuilder();
                for (int i = 0; i < Count; i++)
                {
                    string s = this[i];
                    if (Count == 1 || i == Count - 1)
                        tempString.Append(s);
                    else
                        tempString.AppendLine(s);
                }
                return tempString.ToString();
            }
            set
            {
                // Null or empty leaves the list cleared. Otherwise each line becomes one entry
                // through Add, which keeps empty lines: "a\n\nb" gives ["a","","b"], and a final
                // newline adds no trailing empty entry.
                Clear();
                if(string.IsNullOrEmpty(value))
                    return;
                using (StringReader reader = new StringReader(value))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Add(line);

                    }
                }
            }
        }


        public virtual void LoadFromStream(Stream stream, bool append)
        {
            // Reads lines from the current position. StreamReader takes the encoding from a byte
            // order mark and otherwise uses UTF-8, so StorageEncoding plays no part here.
            // Disposing the reader also closes the stream.
            if (!append)
                Clear();
            using (TextReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Add(line);

                }

            }

        }

        public virtual void SaveToStream(Stream stream)
        {
            // The stream is truncated first, so an unknown StorageEncoding throws with the stream
            // already empty. Each entry is written followed by a line break, and disposing the
            // writer closes the stream.
            stream.SetLength(0);
            Encoding encoding;
            switch (StorageEncoding)
            {
                case StorageEncoding.AnsiString:
                    encoding = new ASCIIEncoding();
                    break;
                case StorageEncoding.Utf8:
                    encoding = new UTF8Encoding();
                    break;
                case StorageEncoding.Utf7:
                    encoding = new UTF7Encoding();
                    break;
                case StorageEncoding.Unicode:
                    encoding = new UnicodeEncoding();
                    break;
                case StorageEncoding.Utf32:
                    encoding = new UTF32Encoding();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            using (TextWriter stm = new StreamWriter(stream, encoding))
                foreach (string s in this)
                    stm.WriteLine(s);

        }

        public virtual void SaveToFile(string fileName)
        {

            // FileMode.Create creates or overwrites the file, and FileShare.None keeps other
            // openers out while it is written.
            using (Stream File = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                SaveToStream(File);
        }



        public virtual void LoadFromFile(string fileName)
        {
            // The file must already exist. FileShare.ReadWrite lets others keep it open for
            // reading or writing during the load.
            using (Stream File = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                LoadFromStream(File);
        }

        public new void Insert(int index, string value)
        {
            // Lines are inserted one after another starting at index, so "x\ny" at index 1 of
            // ["a","b"] gives ["a","x","y","b"]. Unlike Add, an empty value inserts nothing.
            using (StringReader reader = new StringReader(value))
            {
                string line;
                int i = 0;
                while ((line = reader.ReadLine()) != null)
                {
                    base.Insert(index+i, line);
                    i++;

                }
            }
        }
        public new void Add(string value)
        {
            // Empty or null adds one empty entry, because reading lines from an empty string
            // yields none.
            if (string.IsNullOrEmpty(value))
            {
                base.Add("");
                return;
            }
            using (StringReader reader = new StringReader(value))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    base.Add(line);

                }
            }
        }
    }

}
