using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Norrizo.Tools.Common
{
    /// <summary>
    /// Reads the directory of a .ico file that may hold several images, and builds a one-image
    /// Icon of any entry. A file that is no icon (a .png) fails the header check and, like a file
    /// cut short, throws EndOfStreamException.
    /// </summary>
    public class MultiIcon
    {
        public class iconEntry
        {
            public int Width;
            public int Height;
            internal byte[] Directory;
            internal int BytesInRes;
            internal int ImageOffset;
        }

        public readonly List<iconEntry> iconsInfo = new List<iconEntry>();
        private readonly byte[] data;

        public MultiIcon(string fileName)
            : this(new MemoryStream(File.ReadAllBytes(fileName)))
        {
        }

        public MultiIcon(Stream stream)
        {
            data = new BinaryReader(stream).ReadBytes((int)(stream.Length - stream.Position));
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            // reserved, 0, then type, 1 for icons
            if (reader.ReadUInt16() != 0 || reader.ReadUInt16() != 1)
                throw new EndOfStreamException();
            int count = reader.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                iconEntry entry = new iconEntry();
                entry.Directory = reader.ReadBytes(16);
                if (entry.Directory.Length < 16)
                    throw new EndOfStreamException();
                // A width or height of 0 stands for 256 px.
                entry.Width = entry.Directory[0] == 0 ? 256 : entry.Directory[0];
                entry.Height = entry.Directory[1] == 0 ? 256 : entry.Directory[1];
                entry.BytesInRes = System.BitConverter.ToInt32(entry.Directory, 8);
                entry.ImageOffset = System.BitConverter.ToInt32(entry.Directory, 12);
                iconsInfo.Add(entry);
            }
        }

        public Icon buildIcon(int index)
        {
            return buildIcon(iconsInfo[index]);
        }

        /// <summary>
        /// Writes a new .ico holding this entry alone: a 6-byte header, its 16-byte directory
        /// entry pointing at offset 22, then its image bytes.
        /// </summary>
        public Icon buildIcon(iconEntry entry)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);
            writer.Write((ushort)0);
            writer.Write((ushort)1);
            writer.Write((ushort)1);
            writer.Write(entry.Directory, 0, 12);
            writer.Write(22);
            writer.Write(data, entry.ImageOffset, entry.BytesInRes);
            writer.Flush();
            ms.Position = 0;
            return new Icon(ms);
        }
    }
}
