/*
 * Tests ApplicationHoster's registration against the live HKEY_CLASSES_ROOT under one fixed CLSID
 * key. xUnit builds a new instance for each test, so the constructor wipes the key tree and
 * recreates an empty InprocServer32, giving each test the same starting state.
 */
namespace CodeLibrary.ApplicationHoster
{
    using Microsoft.Win32;

    using Xunit;

    public class ApplicationHosterTests
    {
        private const string Key = @"CLSID\{B91FA855-CBD5-435C-B910-D494E007ADE3}";
        private const string Name = @"HKEY_CLASSES_ROOT\" + Key;

        public ApplicationHosterTests()
        {
            // Passing false means no exception is thrown when the key is absent, as on a first
            // run.
            Registry.ClassesRoot.DeleteSubKeyTree(Key, false);
            Registry.ClassesRoot.CreateSubKey(Key + @"\InprocServer32").Close();
        }

        [Fact]
        public void RegisterClassAddsControlAndCodeBase()
        {
            ApplicationHoster.RegisterClass(Name);
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(Key + @"\Control"));
            Assert.Equal(typeof(ApplicationHoster).Assembly.CodeBase, Registry.GetValue(Name + @"\InprocServer32", "CodeBase", null));
        }

        [Fact]
        public void UnregisterClassRemovesControlAndCodeBaseEvenWithoutInprocServer32()
        {
            ApplicationHoster.RegisterClass(Name);
            ApplicationHoster.UnregisterClass(Name);
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Key + @"\Control"));
            Assert.Null(Registry.GetValue(Name + @"\InprocServer32", "CodeBase", null));
            // Unregistering again after InprocServer32 is deleted checks that the call still
            // succeeds without that key.
            Registry.ClassesRoot.DeleteSubKey(Key + @"\InprocServer32");
            ApplicationHoster.UnregisterClass(Name);
        }
    }
}
