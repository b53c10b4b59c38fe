/*
 * Supplies UI strings from a resource assembly that is loaded on the first lookup. The static
 * ResourceManager is shared by every instance. When a lookup fails, a message box may be shown and
 * a placeholder text naming the ID is returned.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using ZWTraffic.Base;

namespace ZWTraffic.Vertical
{
    public class VTexts : Library.ITextProvider
    {
        private static ResourceManager resourceManager;
 
        public string get(string ID)
        {
            // If loading fails, resourceManager stays null, so GetString throws and the catch
            // below handles it, and each later call tries loading again.
            if (resourceManager == null)                
                initResources();

            try
            {
                string txt = resourceManager.GetString(ID);

                // A missing or empty resource gives the placeholder text with the ID appended
                // directly.
                if (string.IsNullOrEmpty(txt))
                    return "failed to load resource" + ID;

                return txt;
              
            }
            catch (Exception caught)
            {
                MessageBox.Show(caught.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            return "failed to load resource" + ID;
        }

        void initResources()
        {
            try
            {

                
                Assembly _assembly = Assembly.UnsafeLoadFrom(ZWTraffic_App.Path + "\\" + "_ZWTraffic_LP.dll");
                resourceManager = new ResourceManager("LP.Properties.Resources",_assembly);


            }
            catch (Exception caught)
            {
                MessageBox.Show(caught.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }

        }
    }
}
