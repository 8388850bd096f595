// Stand-in for ShellLink's Shortcut: writes a Windows shortcut in the Shell Link (MS-SHLLINK)
// format, with the target in a LinkInfo's local base path, the working folder and the arguments.
using System;
using System.IO;
using System.Text;

namespace ShellLink
{
    public class Shortcut
    {
        private const uint HasLinkInfo = 0x02;
        private const uint HasWorkingDir = 0x10;
        private const uint HasArguments = 0x20;
        private const uint IsUnicode = 0x80;
        private const uint FileAttributeNormal = 0x80;
        private const uint ShowNormal = 1;
        private const uint DriveFixed = 3;
        private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

        private string target;
        private string arguments;
        private string workingDirectory;

        public static Shortcut CreateShortcut(string target, string arguments, string workingDirectory)
        {
            return new Shortcut { target = target, arguments = arguments ?? string.Empty, workingDirectory = workingDirectory ?? string.Empty };
        }

        public void WriteToFile(string path)
        {
            using var writer = new BinaryWriter(File.Create(path), Encoding.Unicode);
            var flags = HasLinkInfo | IsUnicode | (workingDirectory.Length > 0 ? HasWorkingDir : 0) | (arguments.Length > 0 ? HasArguments : 0);

            // ShellLinkHeader: 76 bytes; times, file size, icon index, hot key and reserved fields are zero.
            writer.Write(0x4C);
            writer.Write(LinkClsid.ToByteArray());
            writer.Write(flags);
            writer.Write(FileAttributeNormal);
            writer.Write(new byte[8 * 3 + 4 + 4]);
            writer.Write(ShowNormal);
            writer.Write(new byte[2 + 2 + 4 + 4]);

            // LinkInfo: header, VolumeID with an empty label, LocalBasePath and an empty CommonPathSuffix.
            var basePath = Encoding.Latin1.GetBytes(target + "\0");
            const int headerSize = 0x1C;
            const int volumeIdSize = 0x10 + 1;
            writer.Write(headerSize + volumeIdSize + basePath.Length + 1);
            writer.Write(headerSize);
            writer.Write(1);
            writer.Write(headerSize);
            writer.Write(headerSize + volumeIdSize);
            writer.Write(0);
            writer.Write(headerSize + volumeIdSize + basePath.Length);
            writer.Write(volumeIdSize);
            writer.Write(DriveFixed);
            writer.Write(0);
            writer.Write(0x10);
            writer.Write((byte)0);
            writer.Write(basePath);
            writer.Write((byte)0);

            // StringData, in the order the format gives, then the terminal block.
            if (workingDirectory.Length > 0) WriteString(writer, workingDirectory);
            if (arguments.Length > 0) WriteString(writer, arguments);
            writer.Write(0);
        }

        private static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write((ushort)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
