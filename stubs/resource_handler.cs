// Replacement for the host's resource_handler library: reads the localized captions, sizes and
// images of one .resx file. A control's sizes are the entries "<key>.Width", "<key>.Height",
// "<key>.LabelWidth", "<key>.LabelHeight" and "<key>.Spacer".
using System.Collections;
using System.IO;
using System.Resources;

namespace resource_handler.AbstractClasses
{
    public abstract class CAbstractResourceHandler
    {
        public abstract string GetString(string key);
        public abstract object GetObject(string key);
    }
}

namespace resource_handler
{
    public class CResourceHandler : AbstractClasses.CAbstractResourceHandler
    {
        private readonly Hashtable entries = new Hashtable();

        public CResourceHandler(string resxFile)
        {
            using (ResXResourceReader reader = new ResXResourceReader(resxFile))
            {
                // File references in the .resx are resolved against the file's own folder.
                reader.BasePath = Path.GetDirectoryName(Path.GetFullPath(resxFile));
                foreach (DictionaryEntry entry in reader)
                {
                    entries[entry.Key] = entry.Value;
                }
            }
        }

        /// <summary>Returns null when the key is absent.</summary>
        public override string GetString(string key)
        {
            return entries[key] as string;
        }

        public override object GetObject(string key)
        {
            return entries[key];
        }

        public string GetControlWidth(string key) { return GetString(key + ".Width"); }
        public string GetControlHeight(string key) { return GetString(key + ".Height"); }
        public string GetLabelWidth(string key) { return GetString(key + ".LabelWidth"); }
        public string GetLabelHeight(string key) { return GetString(key + ".LabelHeight"); }
        public string GetSpacer(string key) { return GetString(key + ".Spacer"); }
    }
}
