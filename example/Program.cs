// Does regasm's part on Mono's registry: lays the class key, then registers it with a manifest, or unregisters it (/u).
namespace CodeLibrary.ApplicationHoster
{
    using System;

    using Microsoft.Win32;

    public static class Program
    {
        public static void Main(string[] args)
        {
            // Builds the class key from the type's GUID in braces form ("B"), such as CLSID\{…};
            // the two registration calls get the same path with the HKEY_CLASSES_ROOT hive name in
            // front.
            var name = @"CLSID\" + typeof(ApplicationHoster).GUID.ToString("B");
            // InprocServer32 is created before registering so the CodeBase value has a key to go
            // into; Close releases the handle at once.
            Registry.ClassesRoot.CreateSubKey(name + @"\InprocServer32").Close();
            // Any first argument other than "/u" is taken as the manifest path.
            if (args[0] == "/u")
            {
                ApplicationHoster.UnregisterClass(@"HKEY_CLASSES_ROOT\" + name);
            }
            else
            {
                ApplicationHoster.RegisterClass(@"HKEY_CLASSES_ROOT\" + name);
                var hoster = new ApplicationHoster();
                hoster.Manifest = args[0];
                Console.WriteLine("Manifest: " + hoster.Manifest);
            }
            // Runs after either branch, so the output shows the subkeys and CodeBase that
            // registering or unregistering left behind.
            Console.WriteLine("Subkeys: " + string.Join(", ", Registry.ClassesRoot.OpenSubKey(name).GetSubKeyNames()));
            Console.WriteLine("CodeBase: " + Registry.ClassesRoot.OpenSubKey(name + @"\InprocServer32").GetValue("CodeBase"));
        }
    }
}
