/*
 * Encrypts or decrypts every file under a directory tree in place with XXTEA. EncryptWithPath
 * makes one random key of keyCount characters for the whole run and prefixes it to each file name.
 * It writes a random text header followed by the encrypted bytes, and rewrites the streamingFiles
 * size list so its entries follow the renamed files. DecryptWithPath reverses this per file: it
 * takes the key back from the first keyCount characters of the name and skips the header. Both
 * delete the source file after writing the new one.
 */
using UnityEngine;
using System.IO;
using Xxtea;
using System.Collections.Generic;
using Core;
using System.Text;

public class IOSBundleToXXTea {

    static Dictionary<string,string> IOSStreamingFileSizes ;

    /// <summary>
    /// Decryption reads this many leading name characters as the key, so it must equal the value
    /// used when encrypting.
    /// </summary>
    public static int keyCount = 6;

    private static string xxTeaKey = string.Empty;

    private static string bundlePath = string.Empty;

    public static void EncryptWithPath(string path)
    {
        // The size table comes from a Resources text asset and is keyed by path relative to the
        // bundle root.
        string content = Resources.Load<TextAsset>(   "streamingFiles" ).text;
        IOSStreamingFileSizes = AssetConst.VerToDic(content);
        bundlePath = path;
        Debug.Log("bundlePath###########=="+bundlePath);
        DirectoryInfo dir = new DirectoryInfo( path );

        FileSystemInfo[] fileInfos = dir.GetFileSystemInfos();

        xxTeaKey = SaveRandomXXTeaKey(keyCount);
        EncryptWithFileInfo( fileInfos);
        Core.FileTool.WriteAllText(bundlePath + "/streamingFiles.txt", AssetConst.DicToVer(IOSStreamingFileSizes,",") );

    }

    public static void DecryptWithPath(string path)
    {
        DirectoryInfo dir = new DirectoryInfo( path );

        FileSystemInfo[] fileInfos = dir.GetFileSystemInfos();

        DecryptWithFileInfo( fileInfos);

    }

    private static void EncryptWithFileInfo( FileSystemInfo[] fileInfos )
    {
        foreach( FileSystemInfo fsInfo in fileInfos)
        {

            string oldName = fsInfo.Name;

            string path = fsInfo.FullName;

            if( fsInfo is DirectoryInfo )
            {
                DirectoryInfo dir = new DirectoryInfo( path );
                FileSystemInfo[] fileInfo = dir.GetFileSystemInfos();
                EncryptWithFileInfo( fileInfo );

            }

            else if( fsInfo is FileInfo)
            {
                //写入key
                string newName = xxTeaKey + oldName;
                string newPath = path.Substring(0, path.Length - oldName.Length) + newName;
                // With bundle root /b, file /b/ui/x.ab and key abc123, the old entry "ui/x.ab" is
                // replaced by "ui/abc123x.ab". Backslashes become forward slashes so Windows paths
                // match the table.
                string key = path.Substring(bundlePath.Length + 1).Replace("\\","/");
                string value = "0";

                // A file missing from the table gets size "0", and Add throws if the renamed path
                // is already in the table.
                if (IOSStreamingFileSizes.ContainsKey(key))
                {
                    value = IOSStreamingFileSizes [key] ;
                    IOSStreamingFileSizes.Remove(key);
                }
                string newKey = newPath.Substring(bundlePath.Length + 1).Replace("\\","/");
                IOSStreamingFileSizes.Add(newKey,value);

                byte[] bBundle = File.ReadAllBytes(path);

                byte[] bKey = Encoding.Default.GetBytes(xxTeaKey);

                byte[] encryptBytes = XXTea.Encrypt(bBundle, bKey);

                // Random.Range on ints excludes the upper bound, so the count is 100 to 998 and
                // always has three digits. That three-digit length is what DecryptWithFileInfo
                // parses back.
                int randomCount = UnityEngine.Random.Range(100,999);
                string startStr = randomCount+SaveRandomXXTeaKey(randomCount);
                FileTool.WriteAllText(newPath,startStr);
                // Decryption expects the encrypted bytes to follow the header text written just
                // before.
                Core.FileTool.WriteBytesToFile(newPath,encryptBytes,true);

                fsInfo.Delete();

            }
        }
        System.GC.Collect ();
    }

    private static void DecryptWithFileInfo( FileSystemInfo[] fileInfos )
    {
        foreach( FileSystemInfo fsInfo in fileInfos)
        {
            string nowName = fsInfo.Name;
            string path = fsInfo.FullName;
            if( fsInfo is DirectoryInfo )
            {
                DirectoryInfo dir = new DirectoryInfo( path );
                FileSystemInfo[] fileInfo = dir.GetFileSystemInfos();
                DecryptWithFileInfo( fileInfo );

            }
            else if( fsInfo is FileInfo)
            {
                // A name shorter than keyCount makes Substring throw.
                string newName = nowName.Substring(0,keyCount);

                string oldName = nowName.Substring(newName.Length);

                string newPath = path.Substring(0, path.Length - nowName.Length) + oldName;

                byte[] bBundle = File.ReadAllBytes(path);
                // Skips the prefix that EncryptWithFileInfo writes: a 3-digit count and that many characters.
                bBundle = bBundle[(3 + int.Parse(Encoding.ASCII.GetString(bBundle, 0, 3)))..];

                // Uses the same Encoding.Default conversion as EncryptWithFileInfo, so the key
                // bytes match.
                byte[] bKey = Encoding.Default.GetBytes(newName);

                byte[] decryptBytes = XXTea.Decrypt(bBundle, bKey);

                // The output takes the name without the key prefix, and the size table is not
                // changed on decryption.
                Core.FileTool.WriteBytesToFile(newPath,decryptBytes,false);


                fsInfo.Delete();

            }

        }
        System.GC.Collect ();
    }

    /// <summary>
    /// Fills a 62-entry table with the digits and the upper- and lower-case ASCII letters, then
    /// picks count random entries. It serves both for the file key and for the header padding.
    /// </summary>
    private static string SaveRandomXXTeaKey(int count)
    {
        char[] letter = new char[62];
        for (int i = 0; i < letter.Length ; i++)
        {
            int j = 48;
            if (i < 10) {
                j = 48;
            }else if(i>=10&&i<36)
            {
                j = 65 -10;
            }else if(i>=36&&i<62)
            {
                j = 97 - 36;
            }
            letter [i] = (char)( i + j);
        }
        string key = string.Empty;
        for (int i = 0; i < count; i++) {
            key += letter[ UnityEngine.Random.Range(0,letter.Length - 1)].ToString();
        }
        return key;
    }
}
