// Stands in for the script host, a Windows desktop gadget, which this machine lacks: it calls
// the Gadget's public methods as the gadget's script does and prints what the script receives.
// Usage: Example VERSION_FILE STAGING_FOLDER INSTALL_FOLDER CONFIG_INI KEY VALUE
using System;
using Zalterix.Lib.FileSystem;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (FileSystem.Gadget gadget = new FileSystem.Gadget())
            {
                Console.WriteLine(gadget.GetVersion(args[0]));
                Console.WriteLine(gadget.UpdateFile(args[1], args[2]));
            }

            ConfigFile config = new ConfigFile();
            config.OpenFile(args[3]);
            string[] values = config.GetValue(args[4]);
            Console.WriteLine(values == null ? "(no value)" : string.Join(Environment.NewLine, values));
            Console.WriteLine(config.AddKey(args[4], args[5]) && config.SaveFile());
        }
    }
}
