using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SolriTec.Tests
{
    /// <summary>
    /// What a job shows or prints: the modal windows it opens (read, then closed), the windows it
    /// leaves open, and the PDFs that cups-pdf writes for its print jobs.
    /// </summary>
    public static class Windows
    {
        public static readonly string PrintedFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        /// <summary>
        /// Runs the job; every modal window it opens is handed to BeforeReading, if given, then
        /// read (its text and its controls' text) and closed.
        /// </summary>
        public static List<string> CloseModals(Action Job, Action<Form> BeforeReading = null)
        {
            List<string> Seen = new List<string>();
            using (System.Windows.Forms.Timer Watch = new System.Windows.Forms.Timer { Interval = 100 })
            {
                Watch.Tick += (sender, e) =>
                {
                    foreach (Form Modal in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        BeforeReading?.Invoke(Modal);
                        Seen.Add(Texts(Modal));
                        Modal.Close();
                    }
                };
                Watch.Start();
                Job();
            }
            return Seen;
        }

        /// <summary>
        /// The open window of type T that the job left, closed once it is read.
        /// </summary>
        public static T TakeOpen<T>() where T : Form
        {
            T Window = Application.OpenForms.OfType<T>().Single();
            Window.Close();
            return Window;
        }

        public static string Texts(Control Control)
        {
            return Control.Text + "\n" + string.Join("\n", Control.Controls.Cast<Control>().Select(Texts));
        }

        /// <summary>
        /// The PDFs printed so far, once CUPS has no job left to finish.
        /// </summary>
        public static string[] Printed()
        {
            for (int Try = 0; Try < 120 && Run("lpstat", "-o").Trim() != ""; Try++)
            {
                Thread.Sleep(250);
            }
            return Directory.Exists(PrintedFolder) ? Directory.GetFiles(PrintedFolder, "*.pdf") : new string[0];
        }

        /// <summary>
        /// Waits for a PDF that wasn't among Before to land from cups-pdf (it is filled after it is
        /// made), and returns its text.
        /// </summary>
        public static string WaitForPrinted(string[] Before)
        {
            for (int Try = 0; Try < 120; Try++)
            {
                string New = Printed().Except(Before).FirstOrDefault();
                string Text = New == null ? "" : PdfText(New);
                if (Text.Trim() != "")
                {
                    return Text;
                }
                Thread.Sleep(250);
            }
            throw new TimeoutException("No PDF landed in " + PrintedFolder);
        }

        public static string PdfText(string PdfPath)
        {
            return Run("pdftotext", "-layout \"" + PdfPath + "\" -");
        }

        static string Run(string Program, string Arguments)
        {
            ProcessStartInfo Start = new ProcessStartInfo(Program, Arguments) { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process Command = Process.Start(Start))
            {
                string Output = Command.StandardOutput.ReadToEnd();
                Command.WaitForExit();
                return Output;
            }
        }
    }
}
