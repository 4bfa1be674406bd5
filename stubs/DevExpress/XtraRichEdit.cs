/*
 * Stand-in for DevExpress's rich-text library: a document is a list of HTML pieces. Text, images
 * and other documents are put in at a place (a piece's index); a document loads from HTML, MHT or
 * RTF (as its text) and saves as HTML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentPosition
    {
        readonly int Offset;

        internal DocumentPosition(int offset)
        {
            Offset = offset;
        }

        public int ToInt()
        {
            return Offset;
        }
    }

    public class DocumentRange
    {
        internal readonly Document Document;

        internal DocumentRange(Document document)
        {
            Document = document;
        }

        public DocumentPosition End
        {
            get { return new DocumentPosition(Document.Parts.Count); }
        }
    }

    public class DocumentImageSource
    {
        internal byte[] Png;

        public static DocumentImageSource FromFile(string fileName)
        {
            return new DocumentImageSource { Png = File.ReadAllBytes(fileName) };
        }
    }

    public class DocumentImageCollection
    {
        readonly Document Document;

        internal DocumentImageCollection(Document document)
        {
            Document = document;
        }

        public void Insert(DocumentPosition position, DocumentImageSource source)
        {
            Document.Parts.Insert(position.ToInt(), "<img src=\"data:image/png;base64," + Convert.ToBase64String(source.Png) + "\"/>");
        }
    }

    public class Document
    {
        internal readonly List<string> Parts = new List<string>();

        public DocumentPosition CaretPosition { get; set; } = new DocumentPosition(0);

        public DocumentRange Range
        {
            get { return new DocumentRange(this); }
        }

        public DocumentImageCollection Images
        {
            get { return new DocumentImageCollection(this); }
        }

        public DocumentPosition CreatePosition(int start)
        {
            return new DocumentPosition(start);
        }

        public void InsertText(DocumentPosition position, string text)
        {
            Parts.Insert(position.ToInt(), WebUtility.HtmlEncode(text).Replace("\r\n", "<br/>"));
        }

        public void AppendDocumentContent(DocumentRange range)
        {
            Parts.AddRange(range.Document.Parts);
        }
    }
}

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat
    {
        Rtf,
        Html,
        Mht
    }

    public class RichEditDocumentServer
    {
        public Document Document { get; private set; } = new Document();

        public bool LoadDocument(string fileName, DocumentFormat format)
        {
            using (FileStream Stream = File.OpenRead(fileName))
            {
                return LoadDocument(Stream, format);
            }
        }

        public bool LoadDocument(Stream stream, DocumentFormat format)
        {
            string Text = new StreamReader(stream).ReadToEnd();
            if (format == DocumentFormat.Mht)
            {
                // MHT is taken as the text after the first blank line, with no MIME decoding of
                // its parts, unlike DevExpress, which reads the MHT content properly.
                Text = Text.Substring(Text.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4);
            }
            if (format == DocumentFormat.Rtf)
            {
                // RTF is turned into plain text here: groups such as the font table and escaped
                // characters are dropped and \par becomes a line break, so all formatting is lost,
                // unlike DevExpress, which keeps it.
                Text = Regex.Replace(Text, @"\{\\(\*|fonttbl|colortbl|stylesheet)(?:[^{}]|\{[^{}]*\})*\}|\\'[0-9a-f]{2}", "");
                Text = Regex.Replace(Text, @"\\par[d]? ?", "\r\n");
                Text = WebUtility.HtmlEncode(Regex.Replace(Text, @"\\[a-z]+-?\d* ?|[{}]", "").Trim()).Replace("\r\n", "<br/>");
            }
            Match Body = Regex.Match(Text, "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Document = new Document();
            Document.Parts.Add(Body.Success ? Body.Groups[1].Value : Text);
            return true;
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            // The format argument is ignored and HTML is always written, unlike DevExpress, which
            // saves in the format given.
            File.WriteAllText(fileName, "<html><body>" + string.Concat(Document.Parts) + "</body></html>");
        }
    }

    /// <summary>
    /// The editor control; its document works as the document server's.
    /// </summary>
    public class RichEditControl : System.Windows.Forms.Control
    {
        readonly RichEditDocumentServer Server = new RichEditDocumentServer();

        public Document Document
        {
            get { return Server.Document; }
        }

        public bool CreateNewDocument(bool raiseDocumentClosing)
        {
            Document.Parts.Clear();
            return true;
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            Server.SaveDocument(fileName, format);
        }
    }
}
