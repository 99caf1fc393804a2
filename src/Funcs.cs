/*
 * Copies a resource embedded under the iBrainer.EmbResources prefix to a file of the same name in
 * the working directory, replacing any existing file.
 */
using System.IO;
using System.Reflection;

using iBrainer.Properties;

namespace iBrainer
{
    public static class Funcs
    {
        public static void WriteFromAssembly(string path)
        {
            Assembly a = Assembly.GetExecutingAssembly();
            // A missing resource leaves stream null, so the next lines throw; the caller catches
            // that.
            Stream stream = a.GetManifestResourceStream(string.Format("iBrainer.EmbResources.{0}", path));
            BinaryReader reader = new BinaryReader(stream);
            FileStream f = new FileStream(path, FileMode.Create);
            BinaryWriter w = new BinaryWriter(f);
            byte[] fData = new byte[stream.Length];
            stream.Read(fData, 0, fData.Length);
            w.Write(fData);
            reader.Close();
            w.Close();
        }
    }
}
