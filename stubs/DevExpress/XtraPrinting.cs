/*
 * Stand-in for DevExpress's printing library: the rendered pages of a report, and a small PDF
 * writer that puts each page's lines on a PDF page as text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// A rendered page: its lines, and its number and the page count of the document it was made in.
    /// </summary>
    public class Page
    {
        internal Page(IEnumerable<string> lines, int number, int count)
        {
            Lines = lines.ToList();
            Number = number;
            Count = count;
        }

        internal readonly List<string> Lines;
        internal readonly int Number;
        internal readonly int Count;

        internal static void Draw(Graphics Graphics, List<string> Lines, Font Font, float Left, float Top, float LineHeight)
        {
            foreach (string Line in Lines)
            {
                Graphics.DrawString(Line, Font, Brushes.Black, Left, Top);
                Top += LineHeight;
            }
        }
    }

    public class PrintingSystemBase
    {
        public bool ContinuousPageNumbering { get; set; }
    }

    public enum ImageExportMode
    {
        SingleFile
    }

    public class ImageExportOptions
    {
        public ImageExportOptions(ImageFormat format)
        {
            Format = format;
        }

        public ImageFormat Format { get; set; }
        public ImageExportMode ExportMode { get; set; }
        public string PageRange { get; set; } = "";
        public int Resolution { get; set; } = 96;

        /// <summary>
        /// The indexes of the pages that PageRange names, such as "1", "1-3" or "1,3".
        /// </summary>
        internal List<int> Pages(int Count)
        {
            if (PageRange.Trim() == "")
            {
                return Enumerable.Range(0, Count).ToList();
            }
            return PageRange.Split(',').SelectMany(r =>
            {
                string[] Ends = r.Split('-');
                int First = int.Parse(Ends[0]), Last = int.Parse(Ends[Ends.Length - 1]);
                return Enumerable.Range(First - 1, Last - First + 1);
            }).Where(i => i < Count).ToList();
        }
    }

    public class PageList : List<Page> { }

    static class PdfWriter
    {
        public static void Write(string path, List<List<string>> pages, bool landscape)
        {
            List<string> Objects = new List<string>();
            Objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            Objects.Add("<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>");
            Objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                StringBuilder Content = new StringBuilder("BT /F1 9 Tf 11 TL 40 " + (landscape ? 553 : 800) + " Td\n");
                foreach (string Line in pages[i])
                {
                    Content.Append("(" + Line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
                }
                Content.Append("ET");
                Objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + (landscape ? "842 595" : "595 842") + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                Objects.Add("<< /Length " + Latin1.GetByteCount(Content.ToString()) + " >>\nstream\n" + Content + "\nendstream");
            }
            using (MemoryStream Pdf = new MemoryStream())
            {
                List<long> Offsets = new List<long>();
                Append(Pdf, "%PDF-1.4\n");
                for (int i = 0; i < Objects.Count; i++)
                {
                    Offsets.Add(Pdf.Length);
                    Append(Pdf, (i + 1) + " 0 obj\n" + Objects[i] + "\nendobj\n");
                }
                long XRef = Pdf.Length;
                Append(Pdf, "xref\n0 " + (Objects.Count + 1) + "\n0000000000 65535 f \n" + string.Concat(Offsets.Select(o => o.ToString("D10") + " 00000 n \n")));
                Append(Pdf, "trailer\n<< /Size " + (Objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + XRef + "\n%%EOF\n");
                File.WriteAllBytes(path, Pdf.ToArray());
            }
        }

        static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        static void Append(Stream Pdf, string Text)
        {
            byte[] Bytes = Latin1.GetBytes(Text);
            Pdf.Write(Bytes, 0, Bytes.Length);
        }
    }
}

namespace DevExpress.XtraReports.Design
{
    /// <summary>
    /// The report designer's namespace, which the code imports; nothing of it is used.
    /// </summary>
    class Designer { }
}

namespace DevExpress.XtraReports.Native
{
    /// <summary>
    /// The report engine's own namespace, which the code imports; nothing of it is used.
    /// </summary>
    class Engine { }
}
