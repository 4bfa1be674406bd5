/*
 * The start: SolriTec.exe <Class> <Method> [arguments...] calls the public static method of that
 * name in SolriTec.Classes (or SolriTec) with the arguments converted to its parameter types
 * (dates as yyyy-MM-dd; a parameter of any other type is read from the XML file the argument
 * names), writes what it returns, and keeps the message loop going while a window the job opened
 * is still open.
 */
using System;
using System.Collections;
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
                .Where(m => m.Name == args[1] && m.GetParameters().Length == args.Length - 2)
                // Of overloads, the one that reads the most of its arguments from XML files.
                .OrderByDescending(m => m.GetParameters().Count(p => !typeof(IConvertible).IsAssignableFrom(p.ParameterType) && File.Exists(args[p.Position + 2])))
                .FirstOrDefault();
            if (Method == null)
            {
                Console.Error.WriteLine("No public static method " + args[0] + "." + args[1] + " takes " + (args.Length - 2) + " arguments.");
                return 1;
            }

            object[] Values = Method.GetParameters().Select((p, i) => ConvertArgument(args[i + 2], p.ParameterType)).ToArray();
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
            if (Method.ReturnType != typeof(void))
            {
                Write(Result);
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
