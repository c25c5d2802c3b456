// Stand-in for the GenericParsing library, which no package registry serves. Written from this
// site's callers, with only the members they use: it reads a delimited text file into a DataTable.
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace GenericParsing
{
    public class GenericParserAdapter : IDisposable
    {
        private string fileName;

        public char ColumnDelimiter { get; set; }

        public bool FirstRowHasHeader { get; set; }

        public void SetDataSource(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Reads the file: one DataRow a line, fields split on ColumnDelimiter, and the first line
        /// naming the columns when FirstRowHasHeader.
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable table = new DataTable();
            string[][] lines = File.ReadAllLines(fileName).Where(line => line.Length > 0)
                .Select(line => line.Split(ColumnDelimiter)).ToArray();
            for (int i = 0; i < lines[0].Length; i++)
                table.Columns.Add(FirstRowHasHeader ? lines[0][i] : "Column" + (i + 1));
            foreach (string[] fields in lines.Skip(FirstRowHasHeader ? 1 : 0))
                table.Rows.Add(fields);
            return table;
        }

        public void Dispose()
        {
        }
    }
}
