// The game's file helper: text and bytes on disk, creating the folders a write needs.
using System.IO;
using System.Text;

namespace Core
{
    public class FileTool
    {
        public static bool IsExistFile(string path)
        {
            return File.Exists(path);
        }

        public static bool IsExistDirectory(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Creates the folder that holds path: for "a/b/" that is a/b, for "a/b/c.txt" it is a/b.
        /// </summary>
        public static void CreateDirectory(string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// 0 for a missing file.
        /// </summary>
        public static long GetFileSize(string path)
        {
            FileInfo info = new FileInfo(path);
            return info.Exists ? info.Length : 0;
        }

        /// <summary>
        /// null for a missing file; UTF-8 when no encoding is given.
        /// </summary>
        public static string ReadAllText(string path, Encoding encoding = null)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllText(path, encoding ?? Encoding.UTF8);
        }

        /// <summary>
        /// UTF-8 without a byte order mark, so appended bytes follow the text directly.
        /// </summary>
        public static void WriteAllText(string path, string text, bool append = false)
        {
            CreateDirectory(path);
            if (append)
            {
                File.AppendAllText(path, text, new UTF8Encoding(false));
            }
            else
            {
                File.WriteAllText(path, text, new UTF8Encoding(false));
            }
        }

        public static void WriteBytesToFile(string path, byte[] bytes, bool append)
        {
            CreateDirectory(path);
            using (FileStream stream = new FileStream(path, append ? FileMode.Append : FileMode.Create))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// true when the folder existed and is gone.
        /// </summary>
        public static bool DeleteDirectory(string path, bool recursive)
        {
            if (!Directory.Exists(path))
            {
                return false;
            }
            Directory.Delete(path, recursive);
            return true;
        }
    }
}
