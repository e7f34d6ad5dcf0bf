using System;
using System.Drawing;
using System.Reflection;
using NorneLin;
using Yatzay.Properties;

namespace YatzayExample
{
    // Usage: YatzayExample.exe URL VERSION
    // Prints whether the PAD file at URL lists another version than VERSION, then every die image.
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine(new UpdateChecker().CheckForUpdate(args[0], args[1]));

            foreach (PropertyInfo image in typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (image.PropertyType == typeof(Bitmap))
                {
                    Bitmap bitmap = (Bitmap)image.GetValue(null);
                    Console.WriteLine("{0} {1}x{2}", image.Name, bitmap.Width, bitmap.Height);
                }
            }
        }
    }
}
