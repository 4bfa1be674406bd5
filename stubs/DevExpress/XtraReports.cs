/*
 * Stand-in for DevExpress's report library, a renderer that can't be had here. A report renders,
 * page by page, as lines of text: its visible labels, its parameters and the data of its data
 * sources (one object: a line per property; a list: a line per item). A control, panel or band
 * with Visible = false leaves out all it holds. The pages are shown in a modal preview window,
 * printed through System.Drawing.Printing, or written as a PDF.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports
{
    public interface IReport { }
}

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ParameterCollection : List<Parameter> { }
}

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public List<XRControl> Controls { get; } = new List<XRControl>();
        public List<XRBinding> DataBindings { get; } = new List<XRBinding>();

        internal virtual void Render(List<string> Lines)
        {
            if (!Visible)
            {
                return;
            }
            string Shown = DataBindings.Count > 0 ? DataBindings[0].Value() : Text;
            if (!String.IsNullOrEmpty(Shown))
            {
                Lines.Add(Shown);
            }
            foreach (XRControl Control in Controls)
            {
                Control.Render(Lines);
            }
        }
    }

    public class XRLabel : XRControl { }

    /// <summary>
    /// Binds a control's text to a member of a data source (a BindingSource or the data itself;
    /// of a list, its first item).
    /// </summary>
    public class XRBinding
    {
        readonly object DataSource;
        readonly string DataMember;

        public XRBinding(string propertyName, object dataSource, string dataMember)
        {
            DataSource = dataSource;
            DataMember = dataMember;
        }

        internal string Value()
        {
            object Data = DataSource is BindingSource ? ((BindingSource)DataSource).DataSource : DataSource;
            if (Data is IEnumerable && !(Data is string))
            {
                Data = ((IEnumerable)Data).Cast<object>().FirstOrDefault();
            }
            return Convert.ToString(Data?.GetType().GetProperty(DataMember)?.GetValue(Data, null));
        }
    }

    public class XRPanel : XRControl { }

    public class Band : XRControl { }

    public class ReportHeaderBand : Band { }

    public class DetailBand : Band { }

    public class ReportFooterBand : Band { }

    /// <summary>
    /// A band bound to a data source (a BindingSource or the data itself): renders its controls,
    /// then the data.
    /// </summary>
    public class DetailReportBand : Band
    {
        public object DataSource { get; set; }

        internal override void Render(List<string> Lines)
        {
            base.Render(Lines);
            if (Visible)
            {
                object Data = DataSource is BindingSource ? ((BindingSource)DataSource).DataSource : DataSource;
                RenderData(Data, Lines);
            }
        }

        static void RenderData(object Data, List<string> Lines)
        {
            if (Data == null)
            {
                return;
            }
            if (Data is IEnumerable && !(Data is string))
            {
                foreach (object Item in (IEnumerable)Data)
                {
                    Lines.Add(String.Join(" | ", SimpleProperties(Item).Select(p => Format(p.GetValue(Item, null)))));
                }
                return;
            }
            foreach (var Property in Data.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            {
                object Value = Property.GetValue(Data, null);
                if (Value is IEnumerable && !(Value is string))
                {
                    Lines.Add(Property.Name + ":");
                    RenderData(Value, Lines);
                }
                else if (!(Value is Image))
                {
                    Lines.Add(Property.Name + ": " + Format(Value));
                }
            }
        }

        static IEnumerable<System.Reflection.PropertyInfo> SimpleProperties(object Item)
        {
            if (Item == null || Item is string || Item.GetType().IsPrimitive)
            {
                return Enumerable.Empty<System.Reflection.PropertyInfo>();
            }
            return Item.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0
                && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)));
        }

        static string Format(object Value)
        {
            if (Value is DateTime)
            {
                return ((DateTime)Value).ToString("yyyy-MM-dd");
            }
            return Convert.ToString(Value);
        }
    }

    public class XtraReport : Band, IReport
    {
        public const int CharactersPerLine = 95;

        /// <summary>
        /// The lines a page holds above its footer: fewer when the page lies on its long side.
        /// </summary>
        public int LinesPerPage => Landscape ? 42 : 60;

        public List<Band> Bands { get; } = new List<Band>();
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public PageList Pages { get; } = new PageList();

        /// <summary>
        /// Renders the report into its pages, replacing what an earlier call made.
        /// </summary>
        public void CreateDocument()
        {
            List<string> Rendered = new List<string>();
            Render(Rendered);
            // A line longer than the page is wide goes on over the next lines.
            List<string> Lines = Rendered.SelectMany(l => Enumerable.Range(0, Math.Max(1, (l.Length + CharactersPerLine - 1) / CharactersPerLine))
                .Select(i => l.Substring(i * CharactersPerLine, Math.Min(CharactersPerLine, l.Length - i * CharactersPerLine)))).ToList();
            Pages.Clear();
            int Count = Visible ? Math.Max(1, (Lines.Count + LinesPerPage - 1) / LinesPerPage) : 0;
            for (int Number = 1; Number <= Count; Number++)
            {
                Pages.Add(new Page(Lines.Skip((Number - 1) * LinesPerPage).Take(LinesPerPage), Number, Count));
            }
        }

        internal override void Render(List<string> Lines)
        {
            if (!Visible)
            {
                return;
            }
            foreach (Parameter Parameter in Parameters)
            {
                Lines.Add(Parameter.Name + ": " + Parameter.Value);
            }
            foreach (Band Band in Bands)
            {
                Band.Render(Lines);
            }
        }

        public PrintingSystemBase PrintingSystem { get; } = new PrintingSystemBase();

        /// <summary>
        /// Whether the pages lie on their long side.
        /// </summary>
        public bool Landscape { get; set; }

        /// <summary>
        /// The text of each page, created first if need be, with its page number at the foot: the
        /// number within the document the page was made in, or its place among all the pages when
        /// numbering runs on.
        /// </summary>
        internal List<List<string>> Document()
        {
            if (Pages.Count == 0)
            {
                CreateDocument();
            }
            return Pages.Select((p, i) => p.Lines.Concat(new[] { "", "Page " + (PrintingSystem.ContinuousPageNumbering ? (i + 1) + " of " + Pages.Count : p.Number + " of " + p.Count) }).ToList()).ToList();
        }

        public void Print(string printerName = "")
        {
            List<List<string>> Text = Document();
            int Index = 0;
            using (PrintDocument Document = new PrintDocument())
            using (Font Font = new Font(FontFamily.GenericMonospace, 9))
            {
                if (printerName != "")
                {
                    Document.PrinterSettings.PrinterName = printerName;
                }
                Document.DocumentName = Name ?? GetType().Name;
                Document.PrintController = new StandardPrintController();
                Document.DefaultPageSettings.Landscape = Landscape;
                Document.PrintPage += (sender, e) =>
                {
                    // Drawn in points, the page's bounds being in hundredths of an inch.
                    e.Graphics.PageUnit = GraphicsUnit.Point;
                    // The font is made small enough for a line of CharactersPerLine characters to fit between the margins.
                    float Size = 9 * Math.Min(1, e.MarginBounds.Width * 0.72f / e.Graphics.MeasureString(new string('0', CharactersPerLine), Font).Width);
                    using (Font Fitted = new Font(Font.FontFamily, Size))
                    {
                        Page.Draw(e.Graphics, Text[Index], Fitted, e.MarginBounds.Left * 0.72f, e.MarginBounds.Top * 0.72f, e.MarginBounds.Height * 0.72f / (LinesPerPage + 2f));
                    }
                    Index++;
                    e.HasMorePages = Index < Text.Count;
                };
                Document.Print();
            }
        }

        public void ExportToPdf(string path)
        {
            PdfWriter.Write(path, Document(), Landscape);
        }

        public void ExportToMht(string path)
        {
            File.WriteAllText(path, "MIME-Version: 1.0\r\nContent-Type: text/html; charset=\"utf-8\"\r\n\r\n<html><body><pre>"
                + WebUtility.HtmlEncode(String.Join("\r\n", Document().SelectMany(p => p))) + "</pre></body></html>");
        }

        /// <summary>
        /// Draws the pages in the options' range (all when it is empty), one under another, into
        /// one image at the options' resolution.
        /// </summary>
        public void ExportToImage(string path, ImageExportOptions options)
        {
            List<List<string>> Text = Document();
            List<int> Range = options.Pages(Text.Count);
            int Width = Landscape ? 1169 : 827, Height = Landscape ? 827 : 1169;
            using (Bitmap Image = new Bitmap(options.Resolution * Width / 100, options.Resolution * Height / 100 * Range.Count))
            using (Graphics Graphics = Graphics.FromImage(Image))
            using (Font Font = new Font(FontFamily.GenericMonospace, 9))
            {
                Image.SetResolution(options.Resolution, options.Resolution);
                Graphics.Clear(Color.White);
                for (int i = 0; i < Range.Count; i++)
                {
                    Page.Draw(Graphics, Text[Range[i]], Font, 50, 50 + i * Height, Font.GetHeight(Graphics));
                }
                // Through a managed stream, so the path is read as the file functions read it.
                using (FileStream Stream = File.Create(path))
                {
                    Image.Save(Stream, options.Format);
                }
            }
        }
    }

    public class ReportPrintTool : IDisposable
    {
        readonly XtraReport Report;
        Form _PreviewForm;

        public ReportPrintTool(IReport report)
        {
            Report = (XtraReport)report;
        }

        public ReportPrintTool(IReport report, bool useAsyncDocumentCreation) : this(report)
        {
        }

        /// <summary>
        /// Shows the report's pages in a modal window.
        /// </summary>
        public void ShowPreviewDialog()
        {
            TextBox Text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9) };
            Text.Text = String.Join(Environment.NewLine, Report.Document().Select(p => String.Join(Environment.NewLine, p)));
            PreviewForm.Controls.Add(Text);
            PreviewForm.Shown += (sender, e) => Text.Select(0, 0);
            PreviewForm.ShowDialog();
        }

        /// <summary>
        /// The preview window, made on first use.
        /// </summary>
        public Form PreviewForm
        {
            get { return _PreviewForm ?? (_PreviewForm = new Form { Text = "Preview", Size = new Size(800, 900) }); }
        }

        public void Dispose()
        {
            _PreviewForm?.Dispose();
        }
    }
}
