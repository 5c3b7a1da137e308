/*
 * Compresses and extracts data with SharpZipLib. UnZipFile streams each entry of a .zip archive
 * into a destination folder, resolving each entry's path through getEntryPath. ZipDirectory and
 * ZipFiles build an archive at the highest compression level by passing each file to zipFile, and
 * ZipDirectory walks the folder tree recursively, naming entries by their path relative to the top
 * folder. Both builders open the output with File.Create, so an existing file is overwritten, and
 * they call Finish and then Close once all entries are written. GZipText and UnGZipText gzip a
 * string to bytes and back in memory.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.IO.Compression;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;

namespace Norrizo.Tools.Common
{
    public static class ZipTools
    {
        /// <summary>
        /// Utilisation de SharpZipLib
        /// </summary>
        /// <param name="zipFileName"></param>
        /// <param name="directoryDestination"></param>
        /// <param name="progressionArgs"></param>
        public static void UnZipFile(string zipFileName, string directoryDestination, ProgressionArgs progressionArgs)
        {
            // Only names ending in ".zip" are read. Any other name returns without doing anything.
            if (zipFileName.EndsWith(".zip"))
            {
                using (Stream sourceStream = File.OpenRead(zipFileName))
                using (ZipInputStream unZipper = new ZipInputStream(sourceStream))
                {
                    ZipEntry anEntry;
                    while ((anEntry = unZipper.GetNextEntry()) != null)
                    {
                        // Directory entries only create folders. File entries also create their
                        // parent folder, since an archive may list a file without a matching
                        // directory entry.
                        if (anEntry.IsDirectory)
                            Directory.CreateDirectory(getEntryPath(directoryDestination, anEntry.Name));
                        else
                        {
                            int length = 0;
                            byte[] data = new byte[2048];
                            string filePath = getEntryPath(directoryDestination, anEntry.Name);
                            string directory = Path.GetDirectoryName(filePath);
                            if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
                            using (Stream streamWriter = File.Create(filePath))
                            {
                                int count = 0;

                                // Reads the current entry's decompressed data in 2048-byte chunks
                                // until Read returns 0 at the end of that entry.
                                while ((length = unZipper.Read(data, 0, data.Length)) > 0)
                                {
                                    // count restarts for each entry and is divided by the length
                                    // of the archive file. The ratio therefore compares this
                                    // entry's decompressed bytes with the compressed size of the
                                    // whole file. An empty source file skips reporting.
                                    if (sourceStream.Length != 0)
                                    {
                                        count += length;
                                        if (progressionArgs != null)
                                            progressionArgs.ReportProgress((double)count / sourceStream.Length);
                                    }

                                    streamWriter.Write(data, 0, length);
                                }

                                // Each finished file reports 1.
                                if (progressionArgs != null)
                                    progressionArgs.ReportProgress(1d);

                                streamWriter.Close();
                            }
                        }
                    }
                    unZipper.Close();
                    sourceStream.Close();
                }
            }
        }

        /// <summary>
        /// Resolves the entry against the full destination path, or against the current directory
        /// when no destination is given, and rejects results outside it. With destination C:\out,
        /// "a\b.txt" gives C:\out\a\b.txt, while "..\x.txt" resolves to C:\x.txt and throws
        /// InvalidDataException. Case is ignored, and the second test accepts an entry that
        /// resolves to the destination itself.
        /// </summary>
        private static string getEntryPath(string directoryDestination, string entryName)
        {
            char separator = Path.DirectorySeparatorChar;
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(directoryDestination) ? "." : directoryDestination).TrimEnd(separator);
            string fullPath = Path.GetFullPath(Path.Combine(basePath + separator, entryName));

            if (!fullPath.StartsWith(basePath + separator, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(fullPath.TrimEnd(separator), basePath, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Zip entry '" + entryName + "' is outside of the destination directory.");

            return fullPath;
        }


        /// <summary>
        /// Zip recursively a directory
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="fileZip"></param>
        public static void ZipDirectory(string directory, string fileZip)
        {
            // Path.Combine with an empty part returns directory unchanged, and the extra 1 skips
            // the separator. For "C:\data" this gives 8, so "C:\data\sub\a.txt" becomes the entry
            // "sub\a.txt".
            int lenghParseDirectory = Path.Combine(directory, "").Length + 1;

            ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(fileZip));
            // 9 is SharpZipLib's highest compression level.
            zipOutputStream.SetLevel(9);

            zipDirectory(zipOutputStream, directory, lenghParseDirectory);

            zipOutputStream.Finish();
            zipOutputStream.Close();
        }

        /// <summary>
        /// Zip a list of files given relatve to a specidfic directory
        /// </summary>
        /// <param name="absoluteDirectory"></param>
        /// <param name="fileNames"></param>
        /// <param name="fileZip"></param>
        public static void ZipFiles(string absoluteDirectory, string[] fileNames, string fileZip)
        {
            ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(fileZip));
            zipOutputStream.SetLevel(9);

            // Each entry is named exactly by the relative name given, and the file is read from
            // that name joined to absoluteDirectory.
            foreach (string localFileName in fileNames)
                zipFile(zipOutputStream, Path.Combine(absoluteDirectory, localFileName), localFileName);

            zipOutputStream.Finish();
            zipOutputStream.Close();
        }

        private static void zipDirectory(ZipOutputStream zipOutputStream, string absoluteDirectory, int lenghParseDirectory)
        {
            // A folder's files are added before its subfolders, which sets the entry order. Empty
            // folders produce no entry.
            string[] filenames = Directory.GetFiles(absoluteDirectory);

            foreach (string absoluteFileName in filenames)
            {
                string localFileName = absoluteFileName.Substring(lenghParseDirectory);
                zipFile(zipOutputStream, absoluteFileName, localFileName);
            }

            string[] directories = Directory.GetDirectories(absoluteDirectory);

            foreach (string directoryToZeep in directories)
                zipDirectory(zipOutputStream, directoryToZeep, lenghParseDirectory);
        }

        private static void zipFile(ZipOutputStream zipOutputStream, string absoluteFileName, string localFileName)
        {
            ZipEntry zipEntry = new ZipEntry(localFileName);
            // PutNextEntry opens the entry that the following writes fill, until the next
            // PutNextEntry or Finish ends it.
            zipOutputStream.PutNextEntry(zipEntry);

            FileStream fileStream = File.OpenRead(absoluteFileName);
            byte[] buffer = new byte[2048];
            int read;
            while ((read = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                zipOutputStream.Write(buffer, 0, read);

            fileStream.Close();
        }

        public static byte[] GZipText(string text, Encoding encoding)
        {
            // The same encoding must be passed to UnGZipText to get the text back.
            byte[] bytesToWrite = encoding.GetBytes(text);

            using (MemoryStream memStreamZippedText = new MemoryStream())
            {
                using (GZipOutputStream zipStream = new GZipOutputStream(memStreamZippedText))
                {
                    zipStream.Write(bytesToWrite, 0, bytesToWrite.Length);
                }

                // ToArray runs after the gzip stream is disposed, which writes the gzip trailer.
                // MemoryStream.ToArray still works after its stream is closed.
                return memStreamZippedText.ToArray();
            }
        }

        /// <summary>
        /// Reverses GZipText when given the same encoding. Bytes that are not gzip data make the
        /// read throw.
        /// </summary>
        public static string UnGZipText(byte[] zippedText, Encoding encoding)
        {
            using (MemoryStream memStreamZippedText = new MemoryStream(zippedText))
            {
                using (GZipInputStream zipStream = new GZipInputStream(memStreamZippedText))
                {
                    using (StreamReader readerUncompressedText = new StreamReader(zipStream, encoding))
                    {
                        return readerUncompressedText.ReadToEnd();
                    }
                }
            }
        }
    }
}
