/*
 * Exposes a COM-visible class that holds one settable string, and hooks COM registration to add a
 * Control subkey and a CodeBase value under the class's registry key, removing both on
 * unregistration. Both hooks strip the hive prefix from the key path they receive so it can be
 * opened under Registry.ClassesRoot.
 */
namespace CodeLibrary.ApplicationHoster
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Diagnostics;

    using Microsoft.Win32;

    [ComVisible(true)]
    [Guid("B91FA855-CBD5-435C-B910-D494E007ADE3")]
    [ProgId("CodeLibrary.ApplicationHoster")]
    public class ApplicationHoster
    {
        private string manifest;

        [ComVisible(true)]
        public string Manifest
        {
            get { return this.manifest; }
            set { this.manifest = value; }
        }

        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            var class_key = new StringBuilder(key);
            // Turns a path such as "HKEY_CLASSES_ROOT\CLSID\{...}" into "CLSID\{...}", which is
            // relative to Registry.ClassesRoot.
            class_key.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(class_key.ToString(), true);
            Debug.Assert(k != null, "k != null");
            // CreateSubKey opens the key if it already exists, so registering twice does not fail.
            RegistryKey ctrl = k.CreateSubKey("Control");
            Debug.Assert(ctrl != null, "ctrl != null");
            ctrl.Close();

            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            Debug.Assert(inprocServer32 != null, "inprocServer32 != null");
            // Records the executing assembly's location as a URL string.
            inprocServer32.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
            inprocServer32.Close();
            k.Close();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            var class_key = new StringBuilder(key);
            class_key.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(class_key.ToString(), true);
            Debug.Assert(k != null, "k != null");
            // Passing false means a missing Control key is not an error, so unregistering after a
            // partial or repeated registration does not throw.
            k.DeleteSubKey("Control", false);
            RegistryKey inprocServer32 = k.OpenSubKey("InprocServer32", true);
            if (inprocServer32 != null)
            {
                inprocServer32.DeleteValue("CodeBase", false);
                inprocServer32.Close();
            }
            k.Close();
        }
    }
}
