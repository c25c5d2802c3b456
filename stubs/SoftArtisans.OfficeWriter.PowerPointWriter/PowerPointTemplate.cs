// Stand-in for the SoftArtisans OfficeWriter PowerPointWriter library, which no package registry
// serves. Written from this site's callers, with only the members they use: it fills the
// %%=Source.Column merge fields of a .pptx template with bound data.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;

namespace SoftArtisans.OfficeWriter.PowerPointWriter
{
    public class DataBindingProperties
    {
        public int MaxRowsPerSlide { get; set; }
    }

    public class PowerPointTemplate : IDisposable
    {
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly Regex Field = new Regex(@"%%=(\w+)\.(\w+)");

        // Each data source's rows with the MaxRowsPerSlide in force when it was bound.
        private readonly Dictionary<string, Tuple<DataTable, int>> sources = new Dictionary<string, Tuple<DataTable, int>>();

        internal Presentation Deck { get; private set; }

        public void Open(string fileName)
        {
            Deck = new Presentation(File.ReadAllBytes(fileName));
        }

        public DataBindingProperties CreateDataBindingProperties()
        {
            return new DataBindingProperties();
        }

        /// <summary>
        /// Binds one row whose values pair by position with columnNames.
        /// </summary>
        public void BindData(object[] values, string[] columnNames, string dataSourceName, DataBindingProperties properties)
        {
            DataTable table = new DataTable();
            foreach (string name in columnNames)
                table.Columns.Add(name, typeof(object));
            table.Rows.Add(values);
            BindData(table, dataSourceName, properties);
        }

        public void BindData(DataTable data, string dataSourceName, DataBindingProperties properties)
        {
            sources[dataSourceName] = Tuple.Create(data, properties.MaxRowsPerSlide);
        }

        /// <summary>
        /// Fills every slide; a slide whose paged sources hold more rows than fit on it is followed
        /// by copies that take the rest.
        /// </summary>
        public void Process()
        {
            foreach (KeyValuePair<XElement, string> slide in Deck.SlideList())
            {
                XDocument xml = Deck.Xml(slide.Value);
                int pages = xml.Descendants(A + "t").Select(t => Field.Match(t.Value).Groups[1].Value)
                    .Where(sources.ContainsKey).Select(name => sources[name])
                    .Select(source => source.Item2 > 0 ? (source.Item1.Rows.Count + source.Item2 - 1) / source.Item2 : 1)
                    .DefaultIfEmpty(1).Max();
                for (int page = pages - 1; page > 0; page--)
                    Deck.InsertSlide(slide.Key, slide.Value, Fill(new XDocument(xml), page));
                Fill(xml, 0);
            }
        }

        public void Save(HttpResponse response, string fileName, bool openInBrowser)
        {
            Deck.Save(response, fileName, openInBrowser);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Repeats the table row (or, outside a table, the paragraph) holding each field once per
        /// row of its source that falls on this page, with the fields of that source filled in.
        /// </summary>
        private XDocument Fill(XDocument slide, int page)
        {
            foreach (XElement text in slide.Descendants(A + "t").ToList())
            {
                string name = Field.Match(text.Value).Groups[1].Value;
                XElement block = text.Ancestors(A + "tr").FirstOrDefault() ?? text.Ancestors(A + "p").First();
                if (!sources.ContainsKey(name) || block.Parent == null)
                    continue;
                int perSlide = sources[name].Item2;
                IEnumerable<DataRow> rows = sources[name].Item1.Rows.Cast<DataRow>();
                foreach (DataRow row in perSlide > 0 ? rows.Skip(page * perSlide).Take(perSlide) : rows)
                {
                    XElement copy = new XElement(block);
                    foreach (XElement field in copy.Descendants(A + "t"))
                        field.Value = Field.Replace(field.Value, m => m.Groups[1].Value == name && row.Table.Columns.Contains(m.Groups[2].Value)
                            ? Convert.ToString(row[m.Groups[2].Value]) : m.Value);
                    block.AddBeforeSelf(copy);
                }
                block.Remove();
            }
            return slide;
        }
    }
}
