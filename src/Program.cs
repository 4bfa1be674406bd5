/*
 * The start: SolriTec.exe <Class> <Method> [arguments...] calls the public static method of that
 * name in SolriTec.Classes (or SolriTec) with the arguments converted to its parameter types
 * (dates as yyyy-MM-dd; a parameter of any other type is read from the XML file the argument
 * names; an out parameter takes none), writes what it returns (a returned report it previews)
 * and its out values, and keeps the message loop going while a window the job opened is still open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolriTec
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: SolriTec.exe <Class> <Method> [arguments...]");
                return 1;
            }
            melvinix.PubClass.PUserName = Environment.UserName;
            melvinix.PubClass.MyBonusM = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["MyBonusM"]);

            Type Class = Type.GetType("SolriTec.Classes." + args[0]) ?? Type.GetType("SolriTec." + args[0]);
            MethodInfo Method = Class?.GetMethods(BindingFlags.Public | BindingFlags.Static)
                // An out parameter takes no argument: its value is written after the call.
                .Where(m => m.Name == args[1] && m.GetParameters().Count(p => !p.IsOut) == args.Length - 2)
                // Of overloads, the one that reads the most of its arguments from XML files.
                .OrderByDescending(m => m.GetParameters().Where(p => !p.IsOut).Where((p, i) => !typeof(IConvertible).IsAssignableFrom(p.ParameterType) && File.Exists(args[i + 2])).Count())
                // Of those, the one whose date parameters' arguments read as yyyy-MM-dd dates (each that reads counts for it, each that doesn't against it).
                .ThenByDescending(m => m.GetParameters().Where(p => !p.IsOut).Select((p, i) => (Nullable.GetUnderlyingType(p.ParameterType) ?? p.ParameterType) != typeof(DateTime) ? 0 : DateTime.TryParseExact(args[i + 2], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _) ? 1 : -1).Sum())
                .FirstOrDefault();
            if (Method == null)
            {
                Console.Error.WriteLine("No public static method " + args[0] + "." + args[1] + " takes " + (args.Length - 2) + " arguments.");
                return 1;
            }

            Queue<string> Arguments = new Queue<string>(args.Skip(2));
            object[] Values = Method.GetParameters().Select(p => p.IsOut ? null : ConvertArgument(Arguments.Dequeue(), p.ParameterType)).ToArray();
            object Result;
            try
            {
                Result = Method.Invoke(null, Values);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException.Message);
                return 1;
            }
            if (Result is DevExpress.XtraReports.UI.XtraReport)
            {
                new DevExpress.XtraReports.UI.ReportPrintTool((DevExpress.XtraReports.UI.XtraReport)Result).ShowPreviewDialog();
            }
            else if (Method.ReturnType != typeof(void))
            {
                Write(Result);
            }
            foreach (ParameterInfo Out in Method.GetParameters().Where(p => p.IsOut))
            {
                Console.WriteLine(Out.Name + ": " + Values[Out.Position]);
            }

            if (Application.OpenForms.Count > 0)
            {
                Timer Check = new Timer { Interval = 200 };
                Check.Tick += (sender, e) => { if (Application.OpenForms.Count == 0) Application.ExitThread(); };
                Check.Start();
                Application.Run();
            }
            return 0;
        }

        static object ConvertArgument(string Text, Type ParameterType)
        {
            Type Plain = Nullable.GetUnderlyingType(ParameterType) ?? ParameterType;
            if (Plain == typeof(DateTime))
            {
                return DateTime.ParseExact(Text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            if (Plain.IsEnum)
            {
                return Enum.Parse(Plain, Text);
            }
            if (typeof(IConvertible).IsAssignableFrom(Plain))
            {
                return Convert.ChangeType(Text, Plain, CultureInfo.InvariantCulture);
            }
            using (StreamReader Reader = new StreamReader(Text))
            {
                return new XmlSerializer(ParameterType).Deserialize(Reader);
            }
        }

        /// <summary>
        /// A simple value on one line; an object a line per public property; a list item by item,
        /// each followed by an empty line.
        /// </summary>
        static void Write(object Value)
        {
            if (Value == null || Value is IConvertible)
            {
                Console.WriteLine(Value);
            }
            else if (Value is IEnumerable)
            {
                foreach (object Item in (IEnumerable)Value)
                {
                    Write(Item);
                    Console.WriteLine();
                }
            }
            else
            {
                foreach (PropertyInfo Property in Value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
                {
                    Console.WriteLine(Property.Name + ": " + Property.GetValue(Value, null));
                }
            }
        }
    }
}
