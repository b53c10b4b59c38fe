using Microsoft.Win32;

namespace UserPC
{
    public static class Rejestr
    {
        /// <summary>
        /// value from HKEY_CURRENT_USER, null when key or value is missing
        /// </summary>
        public static string Read(string keyPath, string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                if (key == null)
                {
                    return null;
                }
                object value = key.GetValue(valueName);
                return value == null ? null : value.ToString();
            }
        }
    }
}
