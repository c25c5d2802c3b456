// Stand-in for the SoftArtisans OfficeWriter PowerPointWriter library, which no package registry
// serves. Written from this site's callers, with only the members they use: it holds a .pptx
// package, adds and removes slides, and writes the deck into an HTTP response.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace SoftArtisans.OfficeWriter.PowerPointWriter
{
    public class PowerPointApplication
    {
        /// <summary>
        /// Gives the template's processed deck for editing.
        /// </summary>
        public Presentation Open(PowerPointTemplate template)
        {
            return template.Deck;
        }

        public void Save(Presentation presentation, HttpResponse response, string fileName, bool openInBrowser)
        {
            presentation.Save(response, fileName, openInBrowser);
        }
    }

    public class Slides
    {
        private readonly Presentation deck;

        internal Slides(Presentation deck)
        {
            this.deck = deck;
        }

        public int Count
        {
            get { return deck.SlideList().Count; }
        }

        /// <summary>
        /// Takes the slide at the zero-based index out of the deck.
        /// </summary>
        public void Delete(int index)
        {
            deck.DeleteSlide(deck.SlideList()[index]);
        }
    }

    public class Presentation
    {
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace Package = "http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly XNamespace Types = "http://schemas.openxmlformats.org/package/2006/content-types";

        // Part name to its bytes, or to its XDocument once it has been read as XML.
        private readonly SortedDictionary<string, object> parts = new SortedDictionary<string, object>(StringComparer.Ordinal);

        internal Presentation(byte[] file)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(file)))
                foreach (ZipArchiveEntry entry in zip.Entries)
                    using (Stream stream = entry.Open())
                    {
                        MemoryStream bytes = new MemoryStream();
                        stream.CopyTo(bytes);
                        parts[entry.FullName] = bytes.ToArray();
                    }
            Slides = new Slides(this);
        }

        public Slides Slides { get; private set; }

        internal XDocument Xml(string name)
        {
            byte[] bytes = parts[name] as byte[];
            if (bytes != null)
                parts[name] = XDocument.Load(new MemoryStream(bytes), LoadOptions.PreserveWhitespace);
            return (XDocument)parts[name];
        }

        /// <summary>
        /// The deck's slide ids in order, each with the name of the part that holds its slide.
        /// </summary>
        internal List<KeyValuePair<XElement, string>> SlideList()
        {
            return Xml("ppt/presentation.xml").Descendants(P + "sldId")
                .Select(id => new KeyValuePair<XElement, string>(id, "ppt/" + Relationship(id).Attribute("Target").Value)).ToList();
        }

        /// <summary>
        /// Adds a copy of the source slide, holding the given XML, after the slide id given.
        /// </summary>
        internal void InsertSlide(XElement after, string source, XDocument slide)
        {
            int number = 1;
            while (parts.ContainsKey("ppt/slides/slide" + number + ".xml"))
                number++;
            string name = "slides/slide" + number + ".xml";
            parts["ppt/" + name] = slide;
            parts[RelationshipsOf("ppt/" + name)] = new XDocument(Xml(RelationshipsOf(source)));
            Xml("[Content_Types].xml").Root.Add(new XElement(Types + "Override", new XAttribute("PartName", "/ppt/" + name),
                new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.presentationml.slide+xml")));
            Xml("ppt/_rels/presentation.xml.rels").Root.Add(new XElement(Package + "Relationship", new XAttribute("Id", "rIdSlide" + number),
                new XAttribute("Type", R.NamespaceName + "/slide"), new XAttribute("Target", name)));
            uint id = after.Parent.Elements().Max(e => (uint)e.Attribute("id")) + 1;
            after.AddAfterSelf(new XElement(P + "sldId", new XAttribute("id", id), new XAttribute(R + "id", "rIdSlide" + number)));
        }

        internal void DeleteSlide(KeyValuePair<XElement, string> slide)
        {
            Relationship(slide.Key).Remove();
            slide.Key.Remove();
            parts.Remove(slide.Value);
            parts.Remove(RelationshipsOf(slide.Value));
            Xml("[Content_Types].xml").Root.Elements().Where(e => (string)e.Attribute("PartName") == "/" + slide.Value).Remove();
        }

        /// <summary>
        /// Writes the deck into the response as a download (or inline) and ends the response.
        /// </summary>
        internal void Save(HttpResponse response, string fileName, bool openInBrowser)
        {
            MemoryStream file = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Create, true))
                foreach (KeyValuePair<string, object> part in parts)
                    using (Stream stream = zip.CreateEntry(part.Key).Open())
                    {
                        XDocument xml = part.Value as XDocument;
                        if (xml != null)
                            xml.Save(stream, SaveOptions.DisableFormatting);
                        else
                            stream.Write((byte[])part.Value, 0, ((byte[])part.Value).Length);
                    }
            response.Clear();
            response.ContentType = "application/vnd.openxmlformats-officedocument.presentationml.presentation";
            response.AddHeader("Content-Disposition", (openInBrowser ? "inline" : "attachment") + "; filename=" + fileName);
            response.BinaryWrite(file.ToArray());
            // Under Mono a concurrent request can let the page's catch block swallow End's abort;
            // with the deck flushed and later output suppressed, no page HTML follows it.
            response.Flush();
            response.SuppressContent = true;
            response.End();
        }

        private XElement Relationship(XElement slideId)
        {
            return Xml("ppt/_rels/presentation.xml.rels").Root.Elements()
                .First(e => (string)e.Attribute("Id") == (string)slideId.Attribute(R + "id"));
        }

        private static string RelationshipsOf(string part)
        {
            return Path.GetDirectoryName(part).Replace('\\', '/') + "/_rels/" + Path.GetFileName(part) + ".rels";
        }
    }
}
