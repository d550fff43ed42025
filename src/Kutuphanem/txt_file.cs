using System;
using System.IO;

namespace Kutuphanem
{
    public static class txt_file
    {
        /// <summary>Appends the text as a line, creating the file and its folder when they are missing.</summary>
        public static void text_yaz(string dosya, string metin)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(dosya));
            File.AppendAllText(dosya, metin + Environment.NewLine);
        }
    }
}
