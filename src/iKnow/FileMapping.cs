using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace iKnow
{
    /// <summary>
    /// Named shared memory that this program and the upload helper (Uploaders.exe) exchange
    /// ST_PROCESS_INFO through. The map is backed by a file named after it in the temp folder,
    /// which every process (or FileMapping) that opens it shares: under Mono a map that has only
    /// a name is not shared between processes, and a name may be opened only once per process.
    /// </summary>
    public class FileMapping
    {
        private MemoryMappedFile m_mappedFile;
        private MemoryMappedViewAccessor m_accessor;

        public FileMapping()
        {
        }

        /// <summary>
        /// Creates the map of the given size, or opens it when it already exists.
        /// </summary>
        public void Init(string name, long size)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            m_mappedFile = MemoryMappedFile.CreateFromFile(path, FileMode.OpenOrCreate, null, size);
            m_accessor = m_mappedFile.CreateViewAccessor(0, size);
        }

        /// <summary>
        /// Reads count bytes from the start of the map into buf, from buf[offset] on.
        /// </summary>
        public void Read(ref byte[] buf, int offset, int count)
        {
            m_accessor.ReadArray(0, buf, offset, count);
        }

        /// <summary>
        /// Writes count bytes of buf, from buf[offset] on, to the start of the map.
        /// </summary>
        public void Write(byte[] buf, int offset, int count)
        {
            m_accessor.WriteArray(0, buf, offset, count);
        }
    }
}
