// Stand-in for the ADS system service's file access (port 10000): open, read, write, close, delete
// and rename of files on the target, carried out on real files under a folder of this machine
// that stands for the target's file system (AmsRouter.SetFileRoot).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TwinCAT.Ads
{
    internal class SystemServiceFiles
    {
        private const uint FOPEN = 120;
        private const uint FCLOSE = 121;
        private const uint FREAD = 122;
        private const uint FWRITE = 123;
        private const uint FDELETE = 131;
        private const uint FRENAME = 132;
        // open mode bits; binary and text make no difference here
        private const uint MODE_READ = 1;
        private const uint MODE_WRITE = 2;
        private const uint MODE_APPEND = 4;
        // the path in the upper word: 1 generic (the name as given), 2 boot project, 3 boot data,
        // 4 boot path (relative names in the boot folder)
        private const uint PATH_GENERIC = 1;

        private readonly Dictionary<uint, FileStream> m_files = new Dictionary<uint, FileStream>();
        private uint m_lastHandle;

        /// <summary>
        /// The folder that stands for the target's file system: generic names resolve against it,
        /// the boot paths against its subfolder Boot. Null: the target has no files.
        /// </summary>
        public string Root { get; set; }

        public static bool Serves(long indexGroup)
        {
            return (indexGroup >= FOPEN && indexGroup <= FWRITE) || indexGroup == FDELETE || indexGroup == FRENAME;
        }

        /// <summary>
        /// Carries out the request (its write data) and gives the answer, at most length bytes:
        /// the handle for an open (the index offset the mode), the data read, the count written.
        /// </summary>
        public byte[] ReadWrite(long indexGroup, long indexOffset, int length, byte[] request)
        {
            try
            {
                lock (m_files)
                {
                    switch ((uint)indexGroup)
                    {
                        case FOPEN:
                            uint mode = (uint)indexOffset;
                            FileStream file = (mode & MODE_APPEND) != 0 ? new FileStream(FullName(mode, request, 0), FileMode.Append, FileAccess.Write)
                                            : (mode & MODE_WRITE) != 0 ? new FileStream(FullName(mode, request, 0), FileMode.Create, FileAccess.Write)
                                            : new FileStream(FullName(mode, request, 0), FileMode.Open, FileAccess.Read);
                            m_files.Add(++m_lastHandle, file);
                            return BitConverter.GetBytes(m_lastHandle);
                        case FREAD:
                            byte[] data = new byte[length];
                            Array.Resize(ref data, Open(indexOffset).Read(data, 0, length));
                            return data;
                        case FWRITE:
                            Open(indexOffset).Write(request, 0, request.Length);
                            return BitConverter.GetBytes(request.Length);
                        case FCLOSE:
                            Open(indexOffset).Dispose();
                            m_files.Remove((uint)indexOffset);
                            return new byte[0];
                        case FDELETE:
                            string name = FullName((uint)indexOffset, request, 0);
                            if (!File.Exists(name))
                                throw new FileNotFoundException(name);
                            File.Delete(name);
                            return new byte[0];
                        default:
                            File.Move(FullName((uint)indexOffset, request, 0), FullName((uint)indexOffset, request, Array.IndexOf(request, (byte)0) + 1));
                            return new byte[0];
                    }
                }
            }
            catch (FileNotFoundException)
            {
                throw new AdsErrorException(AdsErrorCode.DeviceNotFound);
            }
            catch (DirectoryNotFoundException)
            {
                throw new AdsErrorException(AdsErrorCode.DeviceNotFound);
            }
            catch (IOException)
            {
                throw new AdsErrorException(AdsErrorCode.DeviceInvalidAccess);
            }
            catch (UnauthorizedAccessException)
            {
                throw new AdsErrorException(AdsErrorCode.DeviceInvalidAccess);
            }
        }

        private FileStream Open(long handle)
        {
            FileStream file;
            if (!m_files.TryGetValue((uint)handle, out file))
                throw new AdsErrorException(AdsErrorCode.DeviceNotFound);
            return file;
        }

        /// <summary>
        /// The file on this machine of the null-terminated name at start in the request.
        /// </summary>
        private string FullName(uint mode, byte[] request, int start)
        {
            if (Root == null)
                throw new FileNotFoundException();
            int end = Array.IndexOf(request, (byte)0, start);
            string name = Encoding.Default.GetString(request, start, (end < 0 ? request.Length : end) - start);
            name = name.Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine((mode >> 16) <= PATH_GENERIC ? Root : Path.Combine(Root, "Boot"), name);
        }
    }
}
