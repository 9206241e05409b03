// Stand-in for LumenWorks.Framework.IO.Csv.CsvReader (LumenWorks CSV reader): reads comma-separated
// records from a TextReader, optionally taking the first record as the header row. Quoted fields may
// hold commas, line breaks and "" for a quote; unquoted fields are trimmed; empty lines are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        private readonly TextReader reader;
        private readonly bool hasHeaders;
        private string[] headers;
        private string[] record;
        private string[] firstRecord;
        private bool started;

        public CsvReader(TextReader reader, bool hasHeaders)
        {
            this.reader = reader;
            this.hasHeaders = hasHeaders;
        }

        /// <summary>The number of fields of the header row, or of the first record without headers.</summary>
        public int FieldCount
        {
            get
            {
                Start();
                return (headers ?? firstRecord ?? new string[0]).Length;
            }
        }

        public string[] GetFieldHeaders()
        {
            Start();
            return headers ?? new string[0];
        }

        public bool ReadNextRecord()
        {
            Start();
            if (firstRecord != null)
            {
                record = firstRecord;
                firstRecord = null;
            }
            else
            {
                record = Parse();
            }
            return record != null;
        }

        /// <summary>
        /// Records here may have fewer fields than the header row, and asking for a missing field
        /// throws IndexOutOfRangeException, whereas LumenWorks by default throws
        /// MissingFieldCsvException when such a record is read.
        /// </summary>
        public string this[int field]
        {
            get
            {
                if (record == null) throw new InvalidOperationException("No current record.");
                return record[field];
            }
        }

        public void Dispose()
        {
            reader.Dispose();
        }

        private void Start()
        {
            if (started) return;
            started = true;
            if (hasHeaders) headers = Parse();
            else firstRecord = Parse();
        }

        /// <summary>Reads the next non-empty record, or null at the end.</summary>
        private string[] Parse()
        {
            // A line starting with '#' is parsed as an ordinary record in this stub, unlike
            // LumenWorks, which by default skips it as a comment.
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, wasQuoted = false, any = false;
            int c;
            while ((c = reader.Read()) != -1)
            {
                char ch = (char)c;
                if (quoted)
                {
                    if (ch != '"') field.Append(ch);
                    else if (reader.Peek() == '"') field.Append((char)reader.Read());
                    else quoted = false;
                    continue;
                }
                if (ch == '"' && !wasQuoted && field.ToString().Trim().Length == 0)
                {
                    field.Clear();
                    quoted = wasQuoted = any = true;
                }
                else if (ch == ',')
                {
                    fields.Add(wasQuoted ? field.ToString() : field.ToString().Trim());
                    field.Clear();
                    wasQuoted = false;
                    any = true;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && reader.Peek() == '\n') reader.Read();
                    if (any || field.ToString().Trim().Length > 0) break;
                }
                else if (!wasQuoted)
                {
                    field.Append(ch);
                    any = true;
                }
            }
            if (!any && field.ToString().Trim().Length == 0) return null;
            fields.Add(wasQuoted ? field.ToString() : field.ToString().Trim());
            return fields.ToArray();
        }
    }
}
